// Scene 0: the NGUI main menu, wired the way the menu scripts expect it.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildMenu()
		{
		}
	}
}
