/*
 * Holds only an inspector trigger flag, which defaults to true.
 */
using UnityEngine;

public class ACTunnelAudioTrigger : MonoBehaviour 
{
	public bool IsTrigger = true;
}
