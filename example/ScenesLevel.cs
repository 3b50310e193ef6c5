// The host's scene table, the level and match scenes.
using UnityEngine;

public static partial class Scenes
{
	static bool IsLevel(string name)
	{
		return false;
	}

	static void Level(string name)
	{
		Interface();
	}
}
