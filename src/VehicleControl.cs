using UnityEngine;

/// <summary>
/// Abstract Unity component; each concrete vehicle controller implements both members below.
/// </summary>
public abstract class VehicleControl : MonoBehaviour
{
	/// <summary>
	/// What resetVelocity changes is left entirely to each subclass.
	/// </summary>
	public abstract void FlipVehicle(bool resetVelocity);
	public abstract bool IsInNitro();
}
