using System.Linq;
using UnityEngine;

/// <summary>
/// The computer opponent of a skirmish, on the GameLogic object of the match scenes. Every few
/// seconds it researches the units its save unlocks, raises its tier up to the CampaignAiSetup limit,
/// calls its hero back as CampaignAiSetup allows, and builds units: an answer from TacticSetup when
/// the enemy's air force or its own army has grown to the number given there, else its strongest
/// affordable unit. With no army, nothing affordable and a weaker economy or no income it surrenders.
/// </summary>
public class ComputerAi : MonoBehaviour
{
	const float ThinkInterval = 2f;
	const float SurrenderAfter = 60f;

	float nextThink;
	float heroDiedTime;

	void Update()
	{
		if (Session.GameType != GameType.Skirmish || The.gameLogic == null || !The.gameLogic.GameStarted || The.gameLogic.GameEnded)
			return;
		if (Time.time < nextThink)
			return;
		nextThink = Time.time + ThinkInterval;
		PlayerClass computer = The.Players.Computer;
		if (computer != null && computer.Control == PlayerControl.Computer)
			Think(computer);
	}

	/// <summary>
	/// The tables are read for the campaign of the computer's race, at the last campaign level: a
	/// skirmish plays with everything the campaigns unlock; the difficulty is the session's.
	/// </summary>
	void Think(PlayerClass computer)
	{
		Campaign campaign = computer.Race == Race.Nature ? Campaign.NatureCampaign : computer.Race == Race.Aliens ? Campaign.AliensCampaign : Campaign.HumanCampaign;
		int level = CampaignSetup.Campaigns.Values.Max(c => c.Levels.Count);
		float playTime = Time.time - The.gameLogic.GameStartedTime;

		if (computer.GetCurrentTier() < CampaignAiSetup.ComputerSkirmishAiMaxTier[campaign].GetIntValue(level) && computer.Fits(computer.GetNextTierResearchCost()))
			computer.StartResearchTier();

		if (CampaignAiSetup.ComputerHeroEnabled[campaign].GetValue(level) > 0 && !Monster.IsAlive(computer.Hero))
		{
			if (computer.OldHero != null && heroDiedTime < The.gameLogic.GameStartedTime)
				heroDiedTime = Time.time;
			bool due = computer.OldHero == null
				? playTime >= CampaignAiSetup.ComputerHeroRespawnStartTime[campaign].GetValue(level)
				: Time.time - heroDiedTime >= CampaignAiSetup.ComputerHeroRespawnInterval[campaign].GetValue(level);
			if (due)
			{
				computer.AddHero();
				heroDiedTime = 0;
			}
		}

		Monster[] monsters = FindObjectsOfType<Monster>().Where(m => m.IsAlive() && !m.IsHero).ToArray();
		float enemyAir = Power(monsters.Where(m => m.attackable.player == computer.Enemy && (m.attackable.Category & UnitCategory.Flying) != 0));
		float army = Power(monsters.Where(m => m.attackable.player == computer));
		// The units the computer's save unlocks, within its tier where its race has tiers: an answer
		// the enemy's air force calls for first, then the cheapest research.
		foreach (MonsterKind kind in computer.sessionPlayer.MonsterLevel.Keys.OrderBy(k => Answers(k, enemyAir) ? 0 : 1).ThenBy(k => PlayerClass.NormResource(computer.GetMonsterResearchCost(k))))
		{
			bool inTier = !TiersSetup.Monsters.ContainsKey(computer.Race) || TiersSetup.GetMonsterTier(computer.Race, kind) <= computer.GetCurrentTier();
			// Only what leaves enough to build one of them.
			var cost = new GameResources(computer.GetMonsterResearchCost(kind));
			cost.Increase(computer.GetMonsterBuyCost(kind));
			if (inTier && !computer.GetResearchedMonsters().Contains(kind) && computer.Fits(cost))
				computer.ResearchMonster(kind, true);
		}

		var researched = computer.GetResearchedMonsters().Where(k => computer.CanBuildMonsterWithoutMoney(k)).ToList();
		var affordable = researched.Where(k => computer.Fits(computer.GetMonsterBuyCost(k))).ToList();

		MonsterKind choice = affordable.Where(k => Answers(k, enemyAir))
			.Concat(affordable.Where(k => TacticSetup.SupportUnits.ContainsKey(k) && TacticSetup.SupportUnits[k] <= army))
			.Concat(affordable.OrderByDescending(k => PlayerClass.NormResource(computer.GetMonsterBuyCost(k))))
			.FirstOrDefault();
		if (choice != MonsterKind.None)
			computer.BuildMonster(choice);
		else if (playTime >= SurrenderAfter && army == 0 && (computer.LosingEconomics || PlayerClass.NormResource(computer.ResourceGeneratedLastFrame) == 0)
			&& !researched.Any(k => computer.Fits(computer.GetMonsterBuyCost(k))))
			computer.Surrender();
	}

	static bool Answers(MonsterKind kind, float enemyAir)
	{
		return TacticSetup.AntiAirUnits.ContainsKey(kind) && TacticSetup.AntiAirUnits[kind] <= enemyAir;
	}

	/// <summary>Army power: what the units cost, crystal counting double.</summary>
	static float Power(System.Collections.Generic.IEnumerable<Monster> monsters)
	{
		return monsters.Sum(m => PlayerClass.NormResource(m.config.BuyCost));
	}
}
