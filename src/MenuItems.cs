using UnityEngine;
using System.Collections;

/// <summary>
/// This script contains simple animation code for objects on the main menu screen
/// It moves a menu item and tints it red while the mouse is over it
/// </summary>
public class MenuItems : MonoBehaviour
{
	Hashtable moveInParams = new Hashtable();
	Hashtable moveBackParams = new Hashtable();
	/// <summary>
	/// Never used.
	/// </summary>
	Hashtable rotateParams = new Hashtable();

	// Use this for initialization
	void Start()
	{
		// iTween moves to these z values over 1 s, from -13 while the pointer is on the item back
		// to 3 when it leaves.
		moveInParams.Add("z", -13);
		moveInParams.Add("time", 1);
		moveInParams.Add("delay", 0);

		moveBackParams.Add("z", 3);
		moveBackParams.Add("time", 1);
		moveBackParams.Add("delay", 0);

		rotateParams.Add("x", 2);
		rotateParams.Add("time", 1);
		rotateParams.Add("delay", 0);
		
	}
		
	void OnMouseEnter()
	{
		renderer.material.color = Color.red;
		
		// iTween will animate the selected gameobject with the hash variables
		iTween.MoveTo(gameObject, moveInParams);
	}
	
	void OnMouseExit()
	{
		renderer.material.color = Color.white;
		iTween.MoveTo(gameObject, moveBackParams);

	}
	
}
