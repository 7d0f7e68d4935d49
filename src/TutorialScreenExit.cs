/*
 * Closes the tutorial overlay and restores the pause-button colliders that ShowTutorial disabled.
 */
using UnityEngine;
 
public class TutorialScreenExit : MonoBehaviour 
{

    public GameObject tutorialOverlay;
	
	public void OnClick ()
	{
		tutorialOverlay.SetActive(false);
		(FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject).SetColliders(true);
	}
}
