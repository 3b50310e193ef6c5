using System.Collections.Generic;

/// <summary>
/// Per-level amounts of resources; MakeLevel turns them into the GameResources of one level.
/// </summary>
public class GameResourcesLevel : Dictionary<ResourceType, lfloat>
{
	public GameResourcesLevel()
	{
	}

	/// <summary>
	/// A null amount leaves that resource out.
	/// </summary>
	public GameResourcesLevel(lfloat wood, lfloat crystal, lfloat gold)
	{
		if (wood != null) Add(ResourceType.Wood, wood);
		if (crystal != null) Add(ResourceType.Crystal, crystal);
		if (gold != null) Add(ResourceType.Gold, gold);
	}

	public GameResources MakeLevel(int level)
	{
		var result = new GameResources();
		foreach (KeyValuePair<ResourceType, lfloat> x in this)
		{
			result.Increase(x.Key, lfloat.GetIntValue(x.Value, level));
		}
		return result;
	}
}
