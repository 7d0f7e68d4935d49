// Scenes for classes of other versions of the game: only the host's load command opens them.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildOtherVersion(string name)
		{
		}
	}
}
