using UnityEngine;

/// <summary>
/// Wakes its cars when the rider passes; a car with isCar set waits until then.
/// </summary>
public class ACCarTrigger : MonoBehaviour 
{
	public ACComputerControl[] cars;
	
	public void activate()
	{
		foreach (ACComputerControl car in cars)
		{
			if (car != null)
				car.Activate();
		}
	}
}
