using UnityEngine;

public class Billboard : MonoBehaviour
{
    public Camera cameraToLookAt;

    private void Update()
    {
        // Uses Camera.main, not cameraToLookAt, so a main camera must exist.
        Vector3 awayFromCamera = base.transform.position - Camera.main.transform.position;
        base.transform.LookAt(base.transform.position + awayFromCamera);
        // Flips the sprite upright after facing away from the camera.
        base.transform.Rotate(0f, 0f, 180f);
    }
}
