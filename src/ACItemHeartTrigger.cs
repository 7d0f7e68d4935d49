/*
 * Empty subclass of ACItemTrigger that adds no members of its own.
 */
using UnityEngine;

public class ACItemHeartTrigger : ACItemTrigger
{
	
}
