// RenderForQuality.cs:

using UnityEngine;

/// <summary>
/// This class is used to enable or disable this camera at runtime for different quality settings.
/// This allows camera effects to be disabled for lower quality settings, increasing performance.
/// </summary>
public class RenderForQuality : MonoBehaviour
{
	//PRIVATE VARIABLES
	private int previousQualityLevel;
	private Camera thisCamera;
	
	//START METHOD
	private void Start () 
	{
		//INITIALISE
		previousQualityLevel = ACPrefsManager.GetQuality();
		thisCamera = (Camera) GetComponent(typeof(Camera));
		
		//SETUP CAMERA MASK
		if(ACPrefsManager.GetQuality() == 2)
		{
			// Quality 2 shows both the HighQ and MidQ layers; each higher level keeps the layers
			// of the levels below it.
			thisCamera.cullingMask |= 1 << LayerMask.NameToLayer("HighQ");
			thisCamera.cullingMask |= 1 << LayerMask.NameToLayer("MidQ");
		}
		else if(ACPrefsManager.GetQuality() == 1)
		{
			thisCamera.cullingMask |= 1 << LayerMask.NameToLayer("MidQ");
			// Both branches set every quality layer bit explicitly, so a mask left in the scene at
			// a higher level is cleared here.
			thisCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("HighQ"));
		}
		else if(ACPrefsManager.GetQuality() == 0)
		{
			thisCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("MidQ"));
			thisCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("HighQ"));
		}
	}

	//FIXED UPDATE METHOD
	private void FixedUpdate ()
	{
		// Polled every physics step so a quality change made elsewhere is applied without a
		// reload; the mask is only touched when the value differs.
		int currentQuality = ACPrefsManager.GetQuality();
		
		//ADJUST CAMERA MASK IF QUALITY HAS CHANGED
		if(previousQualityLevel != currentQuality)
		{
			if(currentQuality == 2)
			{
				thisCamera.cullingMask |= 1 << LayerMask.NameToLayer("HighQ");
				thisCamera.cullingMask |= 1 << LayerMask.NameToLayer("MidQ");
			}
			else if(currentQuality == 1)
			{
				thisCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("HighQ"));
				thisCamera.cullingMask |= 1 << LayerMask.NameToLayer("MidQ");
			}
			else if(currentQuality == 0)
			{
				thisCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("MidQ"));
				thisCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("HighQ"));
			}
			
			// Stored after adjusting so the mask is rewritten once per change, not every step.
			previousQualityLevel = currentQuality;
		}
	}
}
