using System.Collections.Generic;

/// <summary>
/// A player's match resources, changed only through these methods so no amount goes below zero.
/// Gold is not kept here (it is the session's wallet), and energy belongs to the caster.
/// </summary>
public class ProtectedResources
{
	internal GameResources Resources;

	public ProtectedResources(GameResources initial)
	{
		Resources = new GameResources(initial);
	}

	public int this[ResourceType type]
	{
		get { return Resources[type]; }
		set { Resources[type] = value; }
	}

	public int GetTotalResources()
	{
		return Resources.GetTotalResources();
	}

	public void Increase(ResourceType type, int amount)
	{
		Resources.Increase(type, amount);
	}

	/// <summary>
	/// Takes at most what there is.
	/// </summary>
	public void Decrease(ResourceType type, int amount)
	{
		Resources[type] = System.Math.Max(0, Resources[type] - amount);
	}

	/// <summary>
	/// Takes the amount only when all of it is there.
	/// </summary>
	public bool Consume(ResourceType type, int amount)
	{
		if (amount > Resources[type])
		{
			return false;
		}
		Decrease(type, amount);
		return true;
	}

	/// <summary>
	/// Takes all the requirements only when all of them are there; gold and energy are left to
	/// the caller.
	/// </summary>
	public bool Consume(Dictionary<ResourceType, int> requirements)
	{
		if (!Fits(requirements, null))
		{
			return false;
		}
		foreach (KeyValuePair<ResourceType, int> x in requirements)
		{
			if (x.Key != ResourceType.Gold && x.Key != ResourceType.Energy)
			{
				Decrease(x.Key, x.Value);
			}
		}
		return true;
	}

	public bool Fits(Dictionary<ResourceType, int> requirements, Attackable caster)
	{
		return Fits(requirements, caster, null);
	}

	/// <summary>
	/// Checks every requirement and, when whatIsLacking is given, adds each resource that falls
	/// short to it. Gold is left to the caller; energy is checked against the caster when there is
	/// one.
	/// </summary>
	public bool Fits(Dictionary<ResourceType, int> requirements, Attackable caster, HashSet<ResourceType> whatIsLacking)
	{
		bool fits = true;
		foreach (KeyValuePair<ResourceType, int> x in requirements)
		{
			if (!Fits(x.Key, x.Value, caster))
			{
				fits = false;
				if (whatIsLacking == null)
				{
					break;
				}
				whatIsLacking.Add(x.Key);
			}
		}
		return fits;
	}

	public bool Fits(Dictionary<ResourceType, int> requirements, ResourceType checkResource)
	{
		int amount;
		return !requirements.TryGetValue(checkResource, out amount) || Fits(checkResource, amount, null);
	}

	private bool Fits(ResourceType type, int amount, Attackable caster)
	{
		switch (type)
		{
			case ResourceType.Gold:
				return true;
			case ResourceType.Energy:
				return amount <= 0 || caster == null || caster.Energy + 0.0001f >= amount;
			default:
				return amount <= Resources[type];
		}
	}
}
