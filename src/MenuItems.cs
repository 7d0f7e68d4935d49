using UnityEngine;
using System.Collections;

/// <summary>
/// This script contains simple animation code for objects on the main menu screen
/// It moves a menu item and tints it red while the mouse is over it
/// </summary>
public class MenuItems : MonoBehaviour
{
	Hashtable ht = new Hashtable(); // move-in parameters
	Hashtable ht2 = new Hashtable(); // move-back parameters
	/// <summary>
	/// Rotate parameters; never used by the shown methods.
	/// </summary>
	Hashtable rt = new Hashtable();

	// Use this for initialization
	void Start()
	{
		// iTween moves to these z values over 1 s, from -13 while the pointer is on the item back
		// to 3 when it leaves.
		ht.Add("z", -13);
		ht.Add("time", 1);
		ht.Add("delay", 0);

		ht2.Add("z", 3);
		ht2.Add("time", 1);
		ht2.Add("delay", 0);

		rt.Add("x", 2);
		rt.Add("time", 1);
		rt.Add("delay", 0);
		
	}
		
	void OnMouseEnter()
	{
		renderer.material.color = Color.red;
		
		// iTween will animate the selected gameobject with the hash variables
		iTween.MoveTo(gameObject, ht);
	}
	
	void OnMouseExit()
	{
		renderer.material.color = Color.white;
		iTween.MoveTo(gameObject, ht2);

	}
	
}
