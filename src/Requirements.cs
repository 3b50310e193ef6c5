using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// What must be unlocked before a building, unit or spell can be unlocked: buildings and units at
/// a level. Empty means nothing is needed.
/// </summary>
public class Requirements : IEnumerable
{
	List<BuildingRequirement> buildings = new List<BuildingRequirement>();
	List<MonsterRequirement> monsters = new List<MonsterRequirement>();

	public void Add(BuildingRequirement requirement)
	{
		buildings.Add(requirement);
	}

	public void Add(MonsterRequirement requirement)
	{
		monsters.Add(requirement);
	}

	public int Count
	{
		get { return buildings.Count + monsters.Count; }
	}

	public IEnumerator GetEnumerator()
	{
		foreach (var requirement in buildings)
			yield return requirement;
		foreach (var requirement in monsters)
			yield return requirement;
	}

	public bool Fits(SessionPlayer player)
	{
		return buildings.TrueForAll(r => r.Fits(player)) && monsters.TrueForAll(r => r.Fits(player));
	}

	public bool FitsAtLeastOne(SessionPlayer player)
	{
		return buildings.Exists(r => r.Fits(player)) || monsters.Exists(r => r.Fits(player));
	}

	/// <summary>
	/// Bounces the unlock buttons of everything the player still lacks, so the player sees what to
	/// unlock first.
	/// </summary>
	public void PopupLacking(SessionPlayer player)
	{
		foreach (var requirement in buildings)
		{
			if (!requirement.Fits(player))
				foreach (var button in BuildingUnlockButton.FindButton(requirement.BuildingKind))
					Bounce(button.gameObject);
		}
		foreach (var requirement in monsters)
		{
			if (!requirement.Fits(player))
				foreach (var button in UnitUnlockButton.FindButton(requirement.MonsterKind))
					Bounce(button.gameObject);
		}
	}

	static void Bounce(GameObject button)
	{
		var scale = button.transform.localScale;
		var tween = TweenScale.Begin(button, 1f, scale);
		tween.from = scale * 1.2f;
		tween.method = UITweener.Method.BounceIn;
	}

	/// <summary>
	/// Comma-separated list; what the player lacks is red.
	/// </summary>
	public string ToString(SessionPlayer player)
	{
		var b = new StringBuilder();
		foreach (var requirement in buildings)
			Append(b, requirement.ToString(), requirement.Fits(player));
		foreach (var requirement in monsters)
			Append(b, requirement.ToString(), requirement.Fits(player));
		return b.ToString();
	}

	static void Append(StringBuilder b, string text, bool fits)
	{
		if (b.Length > 0)
			b.Append(", ");
		if (fits)
			b.Append(text);
		else
			b.Append("[ff0000]").Append(text).Append("[-]");
	}
}
