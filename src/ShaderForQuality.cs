//ShaderForQuality.cs

using UnityEngine;

/// <summary>
/// This class is used to adjust the shaders of characters/cars (NOTE: this method does not work for multipass shaders).
/// By switching out unnecessary high-detail shaders, this script allows for faster rendering for lower spec machines. 
/// </summary>
public class ShaderForQuality : MonoBehaviour
{
	//PUBLIC VARIABLES
	public bool changeAutomatically;
	public bool changeAllShaders;
	public bool checkForQualityChange;
	public bool changeForLowQuality;
	public bool changeForHighQuality = true;
	public Shader lowShader;
	public Shader highShader;
	
	//create off values for integer fields, so it will do initial checks for required shader changes
	private int previousQualityLevel = -3231; 
	
	//START METHOD
	private void Start () 
	{
		if(changeAutomatically) //change shader at start automatically
		{
			AdjustShaders();
		}
	}
	
	//FIXED UPDATE METHOD
	private void FixedUpdate ()
	{
		if(checkForQualityChange) //keep checking shaders and change them if quality levels change
		{
			int quality = ACPrefsManager.GetQuality();
			if(previousQualityLevel != quality)
			{
				AdjustShaders();
			}
			// Updated even when nothing changed, so AdjustShaders runs only on the step where the
			// level differs.
			previousQualityLevel = quality;
		}
	}
	
	/// <summary>
	/// This function actually adjust the shaders based on the adjustment bools passed
	/// to this function.
	/// </summary>
	public void AdjustShaders()
	{
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
		SkinnedMeshRenderer[] skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		// Unset shader slots fall back to built-in mobile shaders; if Shader.Find fails the field
		// stays null and the next call looks it up again.
		if (lowShader == null)
		{
			lowShader = Shader.Find("Mobile/Diffuse");
		}
		
		if (highShader == null)
		{
			highShader = Shader.Find("Mobile/Bumped Specular");
		}
		
		// Only level 2 gets highShader; levels 0 and 1 both count as low quality in the block
		// below.
		if(ACPrefsManager.GetQuality() == 2 && changeForHighQuality)
		{
			foreach (MeshRenderer meshRenderer in meshRenderers)
			{
				// Objects tagged constantShader and inactive objects are skipped; inactive ones
				// are not revisited later unless quality changes again.
				if(meshRenderer.gameObject.activeInHierarchy && meshRenderer.transform.tag != "constantShader")
				{
					// Reading materials gives this renderer its own material instances, so the
					// change does not reach the shared material asset.
					int numMaterials = meshRenderer.materials.Length;
					for (int i = 0; i < numMaterials; i++)
					{	
						// Without changeAllShaders only materials already on lowShader are
						// swapped, so custom shaders are left alone.
						if (meshRenderer.materials[i].shader == lowShader || changeAllShaders)
						{					
							meshRenderer.materials[i].shader = highShader;
						}	
					}
				}
			}	
			
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
			{
				if(skinnedMeshRenderer.gameObject.activeInHierarchy && skinnedMeshRenderer.transform.tag != "constantShader")
				{
					Debug.Log("RENDERER TO ADJUST " + skinnedMeshRenderer.gameObject.name);
					int numMaterials = skinnedMeshRenderer.materials.Length;
					for (int i = 0; i < numMaterials; i++)
					{	
						if (skinnedMeshRenderer.materials[i].shader == lowShader || changeAllShaders)
						{
							skinnedMeshRenderer.materials[i].shader = highShader;
						}	
					}
				}
			}	
		}
		
		// The two blocks exclude each other because the quality test is 2 versus not 2.
		if(ACPrefsManager.GetQuality() != 2 && changeForLowQuality)
		{		
			foreach (MeshRenderer meshRenderer in meshRenderers)
			{
				if(meshRenderer.gameObject.activeInHierarchy && meshRenderer.transform.tag != "constantShader")
				{
					int numMaterials = meshRenderer.materials.Length;
					for (int i = 0; i < numMaterials; i++)
					{	
						if (meshRenderer.materials[i].shader == highShader || changeAllShaders)
						{							
							meshRenderer.materials[i].shader = lowShader;
						}	
					}
				}
			}	
			
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
			{
				if(skinnedMeshRenderer.gameObject.activeInHierarchy && skinnedMeshRenderer.transform.tag != "constantShader")
				{
					Debug.Log("RENDERER TO ADJUST " + skinnedMeshRenderer.gameObject.name);
					int numMaterials = skinnedMeshRenderer.materials.Length;
					for (int i = 0; i < numMaterials; i++)
					{	
						if (skinnedMeshRenderer.materials[i].shader == highShader || changeAllShaders)
						{							
							skinnedMeshRenderer.materials[i].shader = lowShader;
						}	
					}
				}
			}	
		}	
	}
}
