// The host's scene table, the world map: the UpgradeScreen scene.
using UnityEngine;

public static partial class Scenes
{
	static void UpgradeScreen()
	{
		Interface();
	}
}
