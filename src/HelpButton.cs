/*
 * On click, finds the object tagged "level control" and asks its pauseMenu to show the tutorial;
 * nothing happens if no such object exists.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour
{	
	public void OnClick()
    {		
        GameObject levelcontrol = GameObject.FindWithTag("level control");
        if(levelcontrol)
        {
			
            pauseMenu pauseObject = levelcontrol.GetComponent<pauseMenu>();
            pauseObject.ShowTutorial(true);
        }
    }
}
