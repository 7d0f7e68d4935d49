using UnityEngine;

/// <summary>
/// Invincibility pickup; invincibleTimer is how many seconds it lasts.
/// </summary>
public class ACItemInvincibleTrigger : ACItemTrigger
{
	public float invincibleTimer = 10.0f;
}
