/*
 * Relabels the button to UNLOCK ALL on enable unless Globals.isDemoVersion is set.
 */
using UnityEngine;

public class FullVersionLabel : MonoBehaviour
{
	public UILabel buttonLabel;

	public void OnEnable ()
	{
		if (!Globals.isDemoVersion)
		{
			buttonLabel.text = "UNLOCK ALL";
		}
	}
}
