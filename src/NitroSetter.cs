/*
 * Shows one icon per remaining nitro and sets a UISlider to the nitro charge.
 */
using UnityEngine;

public class NitroSetter : MonoBehaviour 
{
	public GameObject[] nitros;
	private UISlider nitroBar;
	
	public void Start ()
	{
		nitroBar = gameObject.GetComponent<UISlider>();
	}
	
	public void SetNitros (int totalNitros)
	{
		for (int i = 0; i < nitros.Length; i++)
		{
			// With 2 nitros, icons 0 and 1 show and the rest hide.
			nitros[i].SetActive (i < totalNitros);
		}
	}
	
	public void SetNitroPercentage (float nitroPercentage)
	{
		if (!nitroBar)
		{
			nitroBar = gameObject.GetComponent<UISlider>();
			// The call is skipped when no UISlider is attached.
			if (!nitroBar)
				return;
		}
		
		nitroBar.value = nitroPercentage;
	}
}
