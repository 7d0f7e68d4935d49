/*
 * A pooled crashed-bike ragdoll. SetSkin turns on the chosen bike model and hides it again, and
 * Appear shows it and restarts the despawn countdown. FixedUpdate hides it when the countdown runs
 * out, unless CancelAutoDestruct was called.
 */
using UnityEngine;

public class ACRagBikeController : MonoBehaviour {

	public GameObject[] bikes;
	public GameObject theFire;
	
	private float despawnTimer;
	public float timeToDespawn =7f;
	private bool cancelAutoDestruct;
	private int chosenBike;
	private bool isActive;

	public void CancelAutoDestruct() {
		cancelAutoDestruct = true;
	}

	public void SetSkin(int  bikeIndex)
	{
		bikes [bikeIndex].SetActive(true);
		chosenBike = bikeIndex;
		ShaderForQuality shaderForQuality = GetComponent<ShaderForQuality>();
		if (shaderForQuality) {
			shaderForQuality.AdjustShaders();
		}
		Disappear();
	}
	
	public void SetFire(bool fire)
	{
		theFire.SetActive(fire);	
	}

	public void Appear() {
		//refresh despawn timer
		despawnTimer = timeToDespawn;
		isActive = true;
		bikes[chosenBike].SetActive(true);
	}
	
	public void Disappear() {
		isActive = false;
		bikes [chosenBike].SetActive(false);
		SetFire(false);
	}
	
	void FixedUpdate() {
		if (isActive)
		{
			despawnTimer -= Time.deltaTime;
			if (!cancelAutoDestruct && despawnTimer <= 0) {
				Disappear();
			}
		}
		else {
			// While hidden, the body is held at the origin with no velocity until the next Appear.
			rigidbody.velocity = Vector3.zero;
			transform.position = Vector3.zero;
		}
	}
}
