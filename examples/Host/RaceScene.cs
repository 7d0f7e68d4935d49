// "Level N": a race scene, wired the way the race scripts expect it.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildRace(int index)
		{
		}
	}
}
