/*
 * Holds inspector settings: a trigger flag and a minimum speed of 45.
 */
using UnityEngine;

public class ACRagdollTrigger : MonoBehaviour 
{
	public bool IsTrigger = true;
	public float MinSpeed = 45;
}
