using UnityEngine;

/// <summary>
/// Spins about the Y axis at speed degrees per second, only while visible.
/// </summary>
public class ObjectRotator : MonoBehaviour
{
	public float speed = 35.0f;
	public void Update()
	{
		transform.Rotate(0, speed * Time.deltaTime, 0);
		
	}
	
	// To Optimize Out of Camera View	
	public void OnBecameVisible() {
	    enabled = true;
	}
	
	// To Optimize Out of Camera View
	public void OnBecameInvisible() {
	    enabled = false;
	}
}
