/*
 * Shows the chosen rider and bike models and copies their textures onto ragdoll renderers. Riders
 * are stored 1-based under selectedRider. Each rider keeps its own bike under selectedBike
 * followed by the rider number. Both values are shifted to 0-based array indices.
 */
using UnityEngine;


public class RiderBikeSelector : MonoBehaviour
{
    public int currentCharacter;
    private int selectedRider;
    private int selectedBike;

    public GameObject[] riderHeadObjects;
    public Renderer[] riderHeadRenderers;
	
    public GameObject[] riderBodyObjects;
    public Renderer[] riderBodyRenderers;
	
    public GameObject[] bikeObjects;
    public Renderer[] bikeRenderers;

    public int getRiderNumber()
    {
        return selectedRider;
    }

    public int getBikeNumber()
    {
        return selectedBike;
    }
	
	private void OnEnable ()
	{
			
		selectedRider = (PlayerPrefs.GetInt("selectedRider", 1)-1); //<--- -1 is here to fit the OBJECT naming
        // Rider 2 with selectedBike2 stored as 3 gives selectedRider 1 and selectedBike 2.
        selectedBike = (PlayerPrefs.GetInt("selectedBike" + PlayerPrefs.GetInt("selectedRider", 1), 1)-1);//<--- -1 is here to fit the OBJECT naming

        for (int i = 0; i < bikeObjects.Length; i++)
		{
			if (i != selectedBike)
				bikeObjects[i].SetActive(false);
			else
				bikeObjects[i].SetActive(true);
		}
		for (int i = 0; i < riderBodyObjects.Length; i++)
		{
			// Head and body arrays share the rider index, so riderHeadObjects needs at least as
			// many entries as riderBodyObjects.
			if (i != selectedRider)
			{
				riderBodyObjects[i].SetActive(false);
				riderHeadObjects[i].SetActive(false);
			}
			else
			{
				riderBodyObjects[i].SetActive(true);
				riderHeadObjects[i].SetActive(true);
			}
		}
	}
	
	public void SetTextures (Renderer riderBodyRagdoll, Renderer riderHeadRagdoll, Renderer bikeRagdoll )
	{
		int selectedBikeObject = PlayerPrefs.GetInt("selectedBike" + PlayerPrefs.GetInt("selectedRider", 1),1);
		// Reads PlayerPrefs again rather than the fields, so the result doesn't depend on OnEnable
		// having run.
		int selectedRider = PlayerPrefs.GetInt("selectedRider",1) - 1;

		bikeRagdoll.material.mainTexture = bikeRenderers[selectedBikeObject-1].material.mainTexture;
		
		riderBodyRagdoll.material.mainTexture = riderBodyRenderers[selectedRider].material.mainTexture;
		riderHeadRagdoll.material.mainTexture = riderHeadRenderers[selectedRider].material.mainTexture;
	}
}
