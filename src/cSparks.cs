/*
 * Spawns an effect prefab where this object collides with the object tagged collision. The tag
 * lookup is retried each frame until such an object exists.
 */
using System;
using UnityEngine;

public class cSparks : MonoBehaviour
{
    public GameObject explosionPrefab;

    public GameObject other;

    private void Start()
    {
        this.other = GameObject.FindWithTag("collision");
    }

    private void Update()
    {
        if (this.other == null)
        {
            this.other = GameObject.FindWithTag("collision");
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (this.other != null && collision.collider == other.collider)
        {
            ContactPoint contactPoint = collision.contacts[0];
            // Rotates the prefab so its up axis matches the surface normal at the first contact.
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contactPoint.normal);
            Vector3 position = contactPoint.point;
            UnityEngine.Object.Instantiate(this.explosionPrefab, position, rotation);
        }
    }
}
