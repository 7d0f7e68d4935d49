using UnityEngine;

public class SetQuality : MonoBehaviour
{
	public UILabel qualityLabel;
	
	int frameCount = 0;
	
	public void OnEnable()
	{
		frameCount = 0;
		// Runs the label update now and after each change.
		StartCoroutine("Refresh");
		
		// reset the skin to avoid potential menu/driving mips
		PlayerSkinManager.ResetSkin();
	}
	
	public void OnClick()
	{
		// disable the button for 10 frames to allow refresh to occur
		if (frameCount == 10)
		{
			frameCount = 0;
			ACPrefsManager.IncrementQuality();
			StartCoroutine("Refresh");
		}
	}
	
	public void Update()
	{
		frameCount = Mathf.Clamp(frameCount + 1, 0, 10);
	}
	
	void Refresh()
	{
		qualityLabel.text = "QUALITY IS " + ACPrefsManager.RefreshQuality();
	}
}
