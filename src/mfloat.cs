using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A float whose base value is changed by timed modifiers, e.g. a unit's speed under a slow.
/// With MultiplyAll every live modifier multiplies the base value.
/// </summary>
public class mfloat
{
	public class Modifier
	{
		internal float value;
		// Time.time at which the modifier stops counting; infinity for a modifier without duration.
		internal float endTime;
	}

	float baseValue;
	MMode mode;
	List<Modifier> modifiers = new List<Modifier>();

	public mfloat(float value, MMode mMode)
	{
		baseValue = value;
		mode = mMode;
	}

	public void SetBaseValue(float value)
	{
		baseValue = value;
	}

	/// <summary>
	/// A duration of zero or less keeps the modifier until RemoveModifier.
	/// </summary>
	public Modifier AddModifier(float value, float duration)
	{
		var modifier = new Modifier {value = value, endTime = duration > 0 ? Time.time + duration : float.PositiveInfinity};
		modifiers.Add(modifier);
		return modifier;
	}

	public void RemoveModifier(Modifier modifier)
	{
		modifiers.Remove(modifier);
	}

	public float GetValue()
	{
		modifiers.RemoveAll(m => m.endTime <= Time.time);
		float result = baseValue;
		switch (mode)
		{
		case MMode.MultiplyAll:
			foreach (var m in modifiers)
				result *= m.value;
			break;
		}
		return result;
	}
}
