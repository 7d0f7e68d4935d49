/*
 * Once at start, replaces the shader on every material of the active mesh and skinned renderers
 * under this object with one shader, looked up by name from the field that matches the stored
 * quality level.
 */
using UnityEngine;


public class SimpleShaderForQuality : MonoBehaviour {
	
	public string lowShader = "Mobile/Diffuse";
	public string midShader = "Mobile/Bumped Specular";
	public string highShader = "Mobile/Bumped Specular";
	
	// Use this for initialization
	void Start () {
	
		Shader aShader = null;
	
		if(ACPrefsManager.GetQuality() == 0)
		{
			aShader = Shader.Find(lowShader);
		}
		else if(ACPrefsManager.GetQuality() == 1)
		{
			aShader = Shader.Find(midShader);
		}
		else if(ACPrefsManager.GetQuality() == 2)
		{
			aShader = Shader.Find(highShader);
		}
		
		
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
		SkinnedMeshRenderer[] skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			if(meshRenderer.gameObject.activeInHierarchy)
			{
				int numMaterials = meshRenderer.materials.Length;
				for (int i = 0; i < numMaterials; i++)
				{						
					// Reading materials gives this renderer its own material instances, so the new
					// shader does not alter the shared material assets.
					meshRenderer.materials[i].shader = aShader;
				}
			}
		}	
		
		foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
		{
			if(skinnedMeshRenderer.gameObject.activeInHierarchy)
			{
				int numMaterials = skinnedMeshRenderer.materials.Length;
				for (int i = 0; i < numMaterials; i++)
				{							
					skinnedMeshRenderer.materials[i].shader = aShader;

				}
			}
		}	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
