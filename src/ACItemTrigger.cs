using UnityEngine;

/// <summary>
/// Base of the pickups. Use() takes the pickup away: it is hidden and can no longer be touched at
/// once, and destroyed a little later so a sound on it can finish.
/// </summary>
public class ACItemTrigger : MonoBehaviour 
{
	private const float destroyDelay = 3.0f;
	
	public void Use()
	{
		foreach (Renderer render in gameObject.GetComponentsInChildren<Renderer>())
		{
			render.enabled = false;
		}
		foreach (Collider col in gameObject.GetComponentsInChildren<Collider>())
		{
			col.enabled = false;
		}
		Destroy(gameObject, destroyDelay);
	}
}
