/*
 * Sets the attached UISlider's fill to health over maxHealth, fetching the slider itself if Start
 * hasn't run yet.
 */
using UnityEngine; 


[RequireComponent (typeof (UISlider))] 	
public class HealthBarSlider : MonoBehaviour {

	private UISlider healthUISlider;
	
    // Use this for initialization
	public void Start () 
	{
		healthUISlider = gameObject.GetComponent<UISlider> (); 
	}
	
	public void SetHealth (int health, int maxHealth) 
	{
		if (healthUISlider == null) 
		{
			healthUISlider = gameObject.GetComponent<UISlider> (); 
		}
		Debug.Log ("Health changed to "+health+"/"+maxHealth);
		// Float division: 30 of 120 gives 0.25.
		healthUISlider.value = health*1f / (maxHealth*1f); 
	}
}
