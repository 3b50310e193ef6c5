using System;
using System.Collections.Generic;

/// <summary>
/// Hero experience: what a level needs, what kills and wins give, and the cap per mission.
/// </summary>
public static class ExpSetup
{
	/// <summary>
	/// Experience at which a hero level starts: 0 at level 1, 100 at 2, 250 at 3, 450 at 4.
	/// </summary>
	public static lfloat ExpForLevel = new lfloat(0, 75, 25);

	/// <summary>
	/// Experience for killing a monster, the same at every monster level, as early missions' monsters
	/// have negative levels; every kind has an entry.
	/// </summary>
	public static Dictionary<MonsterKind, lfloat> RewardForKillMonster = new Dictionary<MonsterKind, lfloat>();

	/// <summary>
	/// Paid once, on the first win of a mission; keyed like GoldSetup's mission tables.
	/// </summary>
	public static Dictionary<Campaign, lfloat> ExpRewardForMissionOnce = new Dictionary<Campaign, lfloat>
	{
		{ Campaign.HumanCampaign, new lfloat(100, 20)
			.Add(new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 50, 10))
			.Add(new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 100, 20))
		}
	};

	/// <summary>
	/// Cap on the experience kills give within one mission.
	/// </summary>
	public static Dictionary<Campaign, lfloat> ExpDropLimitPerMission = new Dictionary<Campaign, lfloat>
	{
		{ Campaign.HumanCampaign, new lfloat(150, 30) }
	};

	static ExpSetup()
	{
		foreach (MonsterKind kind in Enum.GetValues(typeof(MonsterKind)))
		{
			RewardForKillMonster[kind] = new lfloat(2, 0);
		}
		// Bosses and heroes are worth more.
		foreach (MonsterKind kind in new[] { MonsterKind.HammerBoss, MonsterKind.SawMachineBoss, MonsterKind.SteamoCopterBoss, MonsterKind.CannonBoss, MonsterKind.SteamTankBoss, MonsterKind.ElfArcherBoss, MonsterKind.ScorpionBoss, MonsterKind.MastadontBoss, MonsterKind.EagleBoss, MonsterKind.EntBoss, MonsterKind.Dragon, MonsterKind.SteamHeroEnemy, MonsterKind.AlienHeroEnemy })
		{
			RewardForKillMonster[kind] = new lfloat(20, 0);
		}
	}
}
