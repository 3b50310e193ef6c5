/*
 * Per-campaign configuration: unlock requirements, the level list, star thresholds, and starting
 * values for the human and computer sides. The helpers look levels up by a linear scan over
 * Levels, so Levels must be non-null before any of them is called. If Index or Name values are
 * duplicated, the first match in list order wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class CampaignConfig
{
	public Campaign Campaign;

	public CampaignGroup CampaignGroup;

	public List<Campaign> Requirements;

	public Dictionary<BuildingKind, lfloat> BuildingsMinLevel;

	public Dictionary<SpellKind, lfloat> SpellMinLevel;

	public Dictionary<MonsterKind, lfloat> MonsterMinLevel;

	public Dictionary<BuildingKind, lfloat> AiBuildingsConstructionLevel;

	public lfloat ComputerMainHP = new lfloat(1000,1000);
	public lfloat ComputerMainArmor = new lfloat(14,3);
	
	public Race ComputerRace;

	public int NeededRuby;

	public int NeededFriends;

	public bool NeededVip;

	public InitialProgress InitialHumanPlayer;

	public List<LevelConfig> Levels;

	public List<SpellKind> ResearchedSpells = new List<SpellKind>();
	public lfloat NeededStars;

	public Dictionary<Player, SessionPlayer> DefaultPlayers = new Dictionary<Player, SessionPlayer>
	{
		{Player.Computer, new SessionPlayer {Name = "Computer", Race = Race.Nature}},
		{Player.ComputerAlly, new SessionPlayer {Name = "ComputerAlly", Race = Race.Nature}},
		{Player.HumanAlly, new SessionPlayer {Name = "HumanAlly", Race = Race.Human}},
		{Player.AgainstAll, new SessionPlayer {Name = "AgainstAll", Race = Race.Aliens}},
		{Player.Neutral, new SessionPlayer {Name = "Neutral", Race = Race.Aliens}}
	};

	public int MaxDefaultHumanMonsterLevel = 20;

	public GameResourcesLevel HumanInitialResources = new GameResourcesLevel
	{
		{ResourceType.Crystal, 250},
	};

	public GameResourcesLevel ComputerInitialResources = new GameResourcesLevel
	{
		{ResourceType.Crystal, 0},
	};

	public Dictionary<MonsterKind, int> MaxHumanMonsterLevel = new Dictionary<MonsterKind, int>();

	public lfloat ComputerSkirmishWoodCrustalsRatio = 2.5555556f;

	public List<LevelConfig> EndlessLevel;

	public bool ComingSoon;
	public List<MusicTrackKind> MusicTrack;
	public int MnStars;

	public string OutroScene;

	public string GetLevelName(int index)
	{
		foreach (var levelConfig in Levels)
		{
			if (levelConfig.Index == index)
			{
				return levelConfig.Name;
			}
		}
		return "None";
	}

	/// <summary>
	/// Returns 0 when no level has the name. The level indexes used by CampaignSetup start at 1, so
	/// 0 never matches a real level there.
	/// </summary>
	public int GetLevelIndex(string levelName)
	{
		foreach (var levelConfig in Levels)
		{
			if (levelConfig.Name == levelName)
			{
				return levelConfig.Index;
			}
		}
		return 0;
	}

	public LevelConfig GetLevelByName(string levelName)
	{
		foreach (var levelConfig in Levels)
		{
			if (levelConfig.Name == levelName)
			{
				return levelConfig;
			}
		}
		return null;
	}

	/// <summary>
	/// Requirements must be non-null. A campaign that lists any requirement, even itself, is never
	/// unlocked by default.
	/// </summary>
	public bool IsUnlockedByDefault()
	{
		return Requirements.Count == 0 && GlobalSetup.AllowedCampaigns.Contains(Campaign);
	}

	public bool IsEndlessEnabled()
	{
		return (EndlessLevel != null && EndlessLevel.Count > 0);
	}

	public LevelConfig GetLevelByIndex(int index)
	{
		foreach (var levelConfig in Levels)
		{
			if (levelConfig.Index == index)
			{
				return levelConfig;
			}
		}
		return null;
	}

	/// <summary>
	/// Evaluates NeededStars at the level index with DifficultyLevel.None rather than a real
	/// difficulty.
	/// </summary>
	public int GetNeededStartForLevel(int index)
	{
		return NeededStars.GetIntValue(index, DifficultyLevel.None);
	}
	
	/// <summary>
	/// Gives four stars per level, raised to MnStars if that is larger: HumanCampaign has 25
	/// levels, so 25 * 4 = 100, equal to its MnStars of 100.
	/// </summary>
	public int GetTotalStars()
	{
		return Mathf.Max(MnStars, Levels.Count * 4);
	}
}
