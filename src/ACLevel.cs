/*
 * Each frame, eases this object toward parent's position; 0.01-second smoothing nearly snaps it
 * there.
 */
using UnityEngine;

public class ACLevel : MonoBehaviour
{
	public Transform parent;
	
	/// <summary>
	/// SmoothDamp updates this between frames.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	
	public void Update()
	{
		transform.position = Vector3.SmoothDamp(transform.position, parent.position, ref velocity, 0.01f);
	}
}
