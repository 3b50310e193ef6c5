using System.Collections.Generic;

/// <summary>
/// Amounts of resources. A resource that is not listed counts as 0, so reading it never throws;
/// the constructors list only the non-zero amounts.
/// </summary>
public class GameResources : Dictionary<ResourceType, int>
{
	public GameResources()
	{
	}

	public GameResources(Dictionary<ResourceType, int> other)
		: base(other)
	{
	}

	public GameResources(int wood, int crystal, int gold, int energy = 0)
	{
		Increase(ResourceType.Wood, wood);
		Increase(ResourceType.Crystal, crystal);
		Increase(ResourceType.Gold, gold);
		Increase(ResourceType.Energy, energy);
	}

	public new int this[ResourceType type]
	{
		get
		{
			int value;
			TryGetValue(type, out value);
			return value;
		}
		set { base[type] = value; }
	}

	public void Increase(ResourceType type, int amount)
	{
		if (amount != 0)
		{
			this[type] += amount;
		}
	}

	public void Increase(Dictionary<ResourceType, int> other)
	{
		foreach (KeyValuePair<ResourceType, int> x in other)
		{
			Increase(x.Key, x.Value);
		}
	}

	public int GetTotalResources()
	{
		int total = 0;
		foreach (KeyValuePair<ResourceType, int> x in this)
		{
			total += x.Value;
		}
		return total;
	}

	public bool IsEmpty()
	{
		foreach (KeyValuePair<ResourceType, int> x in this)
		{
			if (x.Value != 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// In NGUI symbols, e.g. "[wood] 60 [crystal] 20".
	/// </summary>
	public override string ToString()
	{
		string result = string.Empty;
		foreach (KeyValuePair<ResourceType, int> x in this)
		{
			if (x.Value != 0)
			{
				result += (result.Length > 0 ? " [" : "[") + x.Key.ToString().ToLower() + "] " + x.Value;
			}
		}
		return result;
	}
}
