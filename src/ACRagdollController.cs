/*
 * Drives a rider ragdoll's show-and-hide cycle. SetSkin picks which head, body, helmet or hair
 * meshes are enabled and then hides everything. Appear shows the meshes and starts a despawn
 * countdown, and Disappear hides them again. Start must run before Update or LateUpdate, because
 * both index the rigidbody array it fills. While shown, each rigidbody after the first is pinned
 * every frame to the local position it had at Start; while hidden, the first body is held still.
 */
using UnityEngine;

public class ACRagdollController : MonoBehaviour
{
    /// <summary>
    /// Seconds the ragdoll stays shown after Appear before Update hides it, unless
    /// CancelAutoDestruct has been called.
    /// </summary>
    public float timeToDespawn = 7f;

    public GameObject totalMesh;

    public GameObject hairGroup;

    public GameObject helmetGroup;

    public GameObject helmet;

    public GameObject theFlame;

    public GameObject[] riderHeads;

    public GameObject[] riderBodies;

    public GameObject[] riderHairs;

    private float reinforcementPeriod = 0.15f;

    private float despawnTimer;

    /// <summary>
    /// When set, Update never auto-hides the ragdoll, and SetSkin switches to the offset hair
    /// indexing.
    /// </summary>
    private bool cancelAutoDestruct;

    private bool isActive;

    private Rigidbody[] theBodies;

    /// <summary>
    /// Local positions captured in Start, matched by index to theBodies.
    /// </summary>
    private Vector3[] theBodyPositions;

    private float reinforceTimer;

    private GameObject realBody;

    private ACEnemy hostEnemy;

    private Rigidbody thisBikeBody;

    public void CancelAutoDestruct()
    {
        this.cancelAutoDestruct = true;
    }

    public void SetHostEnemy(ACEnemy theEnemy)
    {
        this.hostEnemy = theEnemy;
    }

    public void SetFire(bool fire)
    {
        this.theFlame.SetActive(fire);
    }

    public void SetBikeBody(Rigidbody thisBike)
    {
        this.thisBikeBody = thisBike;
    }

    public void Appear()
    {
        this.reinforceTimer = this.reinforcementPeriod;
        Debug.Log("START APPEARANCE COUNTDOWN FROM " + this.reinforceTimer);
        // With the default 7 seconds, Update's deltaTime subtraction reaches zero after about 420
        // frames at 60 fps.
        this.despawnTimer = this.timeToDespawn;
        this.totalMesh.SetActive(true);
        this.hairGroup.SetActive(true);
        this.isActive = true;
    }

    public void Disappear()
    {
        this.reinforceTimer = this.reinforcementPeriod;
        this.totalMesh.SetActive(false);
        this.hairGroup.SetActive(false);
        this.isActive = false;
        this.SetFire(false);
    }

    /// <summary>
    /// Both indices must be valid for their arrays, or the array access throws.
    /// </summary>
    public void SetSkin(int riderIndex, int hairIndex, Texture helmetTexture, Texture riderTexture)
    {
        this.riderHeads[riderIndex].SetActive(true);
        this.riderBodies[riderIndex].SetActive(true);
        this.riderBodies[riderIndex].renderer.material.mainTexture = riderTexture;

        if (helmetTexture != null)
        {
            this.helmetGroup.SetActive(true);
            this.helmet.SetActive(true);
            this.helmet.renderer.material.mainTexture = helmetTexture;
        }
        else if (this.cancelAutoDestruct)
        {
            // In this branch, hair index 0 means no hair and higher values shift down by one, so
            // hairIndex 2 enables riderHairs[1].
            if(hairIndex > 0)
            {
                this.riderHairs[hairIndex - 1].SetActive(true);
            }
        }
        else
        {
            // Here hairIndex is used directly, so 0 enables riderHairs[0].
            this.riderHairs[hairIndex].SetActive(true);
        }

        ShaderForQuality shaderForQuality = base.GetComponent<ShaderForQuality>();
        if (shaderForQuality)
        {
            shaderForQuality.AdjustShaders();
        }

        // Leaves the skin configured but hidden; Appear must be called to show it.
        this.totalMesh.SetActive(false);
        this.Disappear();
    }

    private void Start()
    {
        // GetComponentsInChildren also includes a rigidbody on this object itself.
        this.theBodies = base.transform.GetComponentsInChildren<Rigidbody>();
        this.theBodyPositions = new Vector3[this.theBodies.Length];
        for (int i = 0; i < this.theBodies.Length; i++)
        {
            this.theBodyPositions[i] = this.theBodies[i].transform.localPosition;
        }
    }

    private void Update()
    {
        if (this.isActive)
        {
            this.despawnTimer -= Time.deltaTime;
            if (!this.cancelAutoDestruct && this.despawnTimer <= 0f)
            {
                this.Disappear();
            }
        }
        else
        {
            // Needs at least one rigidbody under this object, since an empty array throws here.
            this.theBodies[0].velocity = Vector3.zero;
        }
        if (this.isActive)
        {
            // Starts at 1, so the first body keeps its simulated position while the rest are
            // snapped back.
            for (int i = 1; i < this.theBodies.Length; i++)
            {
                this.theBodies[i].transform.localPosition = this.theBodyPositions[i];
            }
            this.reinforceTimer -= Time.deltaTime;
        }
    }

    private void LateUpdate()
    {
        if (this.isActive)
        {
            for (int i = 1; i < this.theBodies.Length; i++)
            {
                // Repeats the Update snap after all Update calls and animation for the frame, so
                // the pinned pose is the one that gets rendered.
                this.theBodies[i].transform.localPosition = this.theBodyPositions[i];
            }
            this.reinforceTimer -= Time.deltaTime;
        }
        if (!this.isActive)
        {
            for (int j = 0; j < this.theBodies.Length; j++)
            {
                // Only a non-kinematic first body is moved to the world origin and stopped.
                if (!this.theBodies[0].isKinematic)
                {
                    this.theBodies[0].position = Vector3.zero;
                    this.theBodies[0].velocity = Vector3.zero;
                    this.theBodies[0].angularVelocity = Vector3.zero;
                }
            }
        }
    }
}
