/*
 * Click handler with an empty body, so clicking has no effect.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour
{	
	public void OnClick()
	{	
		
	}
}
