/*
 * Tints this object's material white while the Fire1 axis is positive, and gray otherwise.
 */
using UnityEngine;

public class brakes : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        // Negating the axis and then testing below zero is the same as testing the axis above
        // zero.
        if (Input.GetAxis("Fire1") * -1f < 0f)
        {
            base.renderer.material.color = Color.white;
        }
        else
        {
            base.renderer.material.color = Color.gray;
        }
    }
}
