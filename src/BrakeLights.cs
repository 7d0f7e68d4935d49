/*
 * Toggles a player vehicle's lights. At Start, a spotlight is enabled only on dark levels at
 * quality setting 2. Each frame, the two brake lights turn on only for the local player at that
 * quality, and only while the root rigidbody moves forward along its local z axis and vertical
 * input is negative.
 */
using System;
using UnityEngine;

public class BrakeLights : MonoBehaviour
{
    public Light leftBrakeLight;

    public Light rightBrakeLight;

    public Light spotLight;

    private Rigidbody rootBody;

    private static int darkLevel = 4;

    private GTInput input;

    private bool isLocalPlayer;

    private bool highQuality;

    private void Start()
    {
        this.highQuality = (ACPrefsManager.GetQuality() == 2);
        this.rootBody = base.transform.root.rigidbody;
        this.input = (UnityEngine.Object.FindObjectOfType(typeof(GTInput)) as GTInput);
        // Without a GTInput in the scene, isLocalPlayer stays false and Update returns at once, so
        // the brake lights are never touched and the spotlight keeps its scene setting.
        if (!this.input)
        {
            return;
        }
        // Requires an ACPlayer on the root object.
        this.isLocalPlayer = base.transform.root.gameObject.GetComponent<ACPlayer>().IsLocalPlayer();

        Debug.Log("LEVEL MAP IS DARK......... "+LevelMap.GetIsDark());

        if (    LevelMap.GetIsDark()    && this.highQuality)
        {
            this.spotLight.enabled = true;
        }
        else
        {
            this.spotLight.enabled = false;
        }
    }

    private void Update()
    {
        if (!this.isLocalPlayer)
        {
            return;
        }
        // Velocity is taken in the root's local frame, so pressing back while already reversing
        // does not count as braking.
        bool movingForward = base.transform.root.InverseTransformDirection(this.rootBody.velocity).z > 0f;
        bool braking = this.input.GetVertical() < 0f;
        if (this.highQuality && movingForward && braking)
        {
            this.leftBrakeLight.enabled = true;
            this.rightBrakeLight.enabled = true;
        }
        else
        {
            this.leftBrakeLight.enabled = false;
            this.rightBrakeLight.enabled = false;
        }
    }
}
