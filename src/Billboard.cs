/*
 * Turns this object every frame to face directly away from the main camera, then spins it half a
 * turn about its own forward axis.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    public Camera cameraToLookAt;

    private void Update()
    {
        Vector3 awayFromCamera = transform.position - Camera.main.transform.position;
        transform.LookAt(transform.position + awayFromCamera);
        transform.Rotate(0f, 0f, 180f);
    }
}
