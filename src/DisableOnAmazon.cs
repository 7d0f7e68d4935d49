/*
 * Deactivates its own GameObject on enable whenever Globals.isAmazonVersion is set.
 */
using UnityEngine;

public class DisableOnAmazon : MonoBehaviour
{
    public void OnEnable()
    {
        if (Globals.isAmazonVersion)
        {
			gameObject.SetActive(false);
        }
    }
}
