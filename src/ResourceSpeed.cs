using System;
using System.Collections.Generic;

/// <summary>
/// Fractional resource amounts (per frame or averaged). A resource that is not listed reads as 0.
/// </summary>
public class ResourceSpeed : Dictionary<ResourceType, float>
{
	public new float this[ResourceType type]
	{
		get
		{
			float value;
			TryGetValue(type, out value);
			return value;
		}
		set { base[type] = value; }
	}

	/// <summary>
	/// Lists every resource, at 0 where it was missing.
	/// </summary>
	public void FillDefault()
	{
		foreach (ResourceType type in Enum.GetValues(typeof(ResourceType)))
		{
			if (!ContainsKey(type))
			{
				Add(type, 0);
			}
		}
	}

	public void Increase(ResourceSpeed other)
	{
		foreach (KeyValuePair<ResourceType, float> x in other)
		{
			this[x.Key] += x.Value;
		}
	}
}
