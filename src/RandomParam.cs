using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An animator float parameter that gets a random value (by weight from values, else 0..1), picked
/// again every interval seconds by MobAnimatorMecanim.
/// </summary>
[Serializable]
public class RandomParam
{
	public enum RandomType
	{
		Disabled,
		Weighted
	}

	public RandomType type = RandomType.Disabled;
	public string paramName = string.Empty;
	public float interval = 5;
	public List<RandomWeight> values = new List<RandomWeight>();

	internal Timer updateTimer;

	public void Init()
	{
		updateTimer = new Timer(interval);
	}

	public float GetValue()
	{
		int total = 0;
		foreach (var v in values) {
			total += Mathf.Max(0, v.weight);
		}
		if (total <= 0) {
			return UnityEngine.Random.value;
		}
		int roll = UnityEngine.Random.Range(0, total);
		foreach (var v in values) {
			roll -= Mathf.Max(0, v.weight);
			if (roll < 0) {
				return v.value;
			}
		}
		return values[values.Count - 1].value;
	}
}
