using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps track of the scene packs. This build carries every scene itself, so every pack is
/// loaded; the pack asked for first is only recorded.
/// </summary>
public static class AssetBundleLoader
{
	public static List<Pack> HighPriorityPacks = new List<Pack>();

	public static bool IsPackLoaded(Pack pack)
	{
		return true;
	}

	public static void SetHighPriority(Pack pack)
	{
		if (!HighPriorityPacks.Contains(pack))
		{
			Debug.Log("High priority pack " + pack);
			HighPriorityPacks.Add(pack);
		}
	}
}
