using UnityEngine;

/// <summary>
/// Subclass of ACItemTrigger that declares nothing beyond what it inherits.
/// </summary>
public class ACItemNitroTrigger : ACItemTrigger
{
	
}
