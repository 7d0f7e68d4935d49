/*
 * Adds nothing to SwitchMenus; it only gives that behaviour a separate component type.
 */
using UnityEngine;

public class SwitchBuckMenus : SwitchMenus
{
}
