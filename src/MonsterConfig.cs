/*
 * Holds one monster kind's settings and turns them into a MonsterLevelConfig for a requested level
 * through MakeLevel. Unlock cost, upgrade cost and drop settings are not stored here; they are
 * looked up in GoldSetup by MonsterKind on every call.
 */
using UnityEngine;
using _LIB;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;

public class MonsterConfig
{
	public MonsterKind MonsterKind;
	public int InitialPollSize;
	public bool ShowBullets;

	public Requirements Reqs;
	public UnitConfig UnitConfig;
	public GameResources BuyCost = new GameResources();
	public GameResources ResearchCost = new GameResources();
	public float BuildTime;
	public float BuildCooldown;
	public int MaxLevel = 20;
	/// <summary>
	/// Assigned from 1f through an implicit conversion, and read by MakeLevel as an int at the
	/// requested level.
	/// </summary>
	public lfloat FinishAttackDamage = 1f;

	public SpellConfig DeathSpell;
	public List<SpellConfig> SpellConfig = new List<SpellConfig>();

	/// <summary>
	/// Computed on each read, so it follows any change made to GoldSetup.MonsterUpgradeCost.
	/// </summary>
	public int UnlockCost { get { return GoldSetup.MonsterUnlockCost(MonsterKind); } }

	/// <summary>
	/// The GoldSetup.MonsterDrop indexer throws KeyNotFoundException for a kind missing from that
	/// table. BuyCost and ResearchCost are passed on as new GameResources objects built from these
	/// fields.
	/// </summary>
	public MonsterLevelConfig MakeLevel(int level)
	{
		return new MonsterLevelConfig(
			UnitConfig.MakeLevel(level, MaxLevel, GoldSetup.MonsterDrop[MonsterKind]),
			new GameResources(BuyCost),
			new GameResources(ResearchCost),
			ShowBullets, BuildTime, BuildCooldown, 
			GetUpgradeCost(level),
			FinishAttackDamage.GetIntValue(level));
	}

	/// <summary>
	/// Unlike GoldSetup.MonsterUnlockCost, a missing entry gives 0 without logging, and a negative
	/// table value is raised to 0.
	/// </summary>
	private int GetUpgradeCost(int level)
	{
		lfloat levels;
		if (GoldSetup.MonsterUpgradeCost.TryGetValue(MonsterKind, out levels))
		{
			return Mathf.Max(0, levels.GetIntValue(level));
		}
		return 0;
	}

	public MonsterConfig Clone()
	{
		return Cloner.Clone(this);
	}

	public string ToPopup(SessionPlayer player)
	{
		var b = new StringBuilder(256);
		// The requirements line is added only when requirements exist, and every line, including
		// the last, ends with a newline.
		if (Reqs != null && Reqs.Count > 0)
		{
			b.Append(string.Format(Localization.Get("Requirements"), Reqs.ToString(player))).Append("\n");
		}

		b.Append(string.Format(Localization.Get("BuyCost"), BuyCost)).Append("\n");
		b.Append(string.Format(Localization.Get("BuildCooldown"), BuildCooldown)).Append("\n");

		return b.ToString();
	}
}
