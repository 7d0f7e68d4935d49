/*
 * Scrolls one material's texture offset every frame at uvAnimationRate; the offset keeps growing
 * while the renderer is disabled.
 */
using UnityEngine;

public class directorAnim : MonoBehaviour {

	public int materialIndex = 0;
	public Vector2 uvAnimationRate = new Vector2( 8.0f, 0.0f );
	public string textureName = "_MainTex";

	Vector2 uvOffset = Vector2.zero;

	void LateUpdate() 
	{
		uvOffset += ( uvAnimationRate * Time.deltaTime );

		if(renderer.enabled)
		{
			renderer.materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
		}
	}
}
