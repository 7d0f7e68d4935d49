/*
 * Shows the description texture for the bike skin saved in PlayerPrefs, and refreshes it on every
 * enable.
 */
using UnityEngine;

public class BikeDescriptionManager : MonoBehaviour
{
    public UITexture descriptionBox;
    public Texture[] bikeDescriptions;
    public int totalBikeSkins;

    public void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (descriptionBox != null)
        {
            // Clamps only from above: with 5 skins, a stored skin of 7 picks index 4.
            int skin = Mathf.Min(PlayerPrefs.GetInt("BikeSkin", 0),totalBikeSkins-1);
            descriptionBox.mainTexture = bikeDescriptions[skin];
        }
    }
}
