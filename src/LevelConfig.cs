/*
 * Describes one playable level and reads its rewards and star display. The reward getters look up
 * the gold or experience table for the level's Campaign and evaluate it at Index and the given
 * difficulty. Campaign must therefore already be set, as CampaignSetup does for its levels. The
 * two SetStarsActive overloads turn the session's completion record for a level into a 0 to 4 star
 * image, one for a SpriteRenderer and one for a UISprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelConfig
{
	public LevelKind LevelKind = LevelKind.Campaign;

	public bool UnlockedByDefault;

	public DifficultyLevel DefaultDifficulty;

	public List<MonsterKind> AdditionalResearchedMonsters;
	public List<SpellKind> AdditionalResearchedSpells;

	public Dictionary<MonsterKind, int> AdditionalUnlockedMonsters;
	internal Dictionary<SpellKind, int> AdditionalUnlockedSpells;

	public Campaign Campaign;

	public Dictionary<Player, InitialProgress> Players = new Dictionary<Player, InitialProgress>();

	public bool DontShowUpgradeScreen;

	/// <summary>
	/// EndlessIndex 0, the default, marks a normal level; IsEndless is true only from 1 upward.
	/// </summary>
	public int Index;
	public int EndlessIndex;

	public Dictionary<Player, GameResources> InitialResources = new Dictionary<Player, GameResources>
	{
		{
			Player.Human, new GameResources(0, 250, 0, 0)
		}
	};

	public string Name;

	public bool OnlyAdditionalMonsters;

	public bool OnlyAdditionalSpells;

	public string Scene;
	public HashSet<SpellKind> ComputerDisabledSpells = new HashSet<SpellKind>();

	public Dictionary<SpellKind, int> AdditionalComputerSpells;

	public string Scenario;

	public string IntroScene;

	public string OutroScene;

	public MusicTrackKind Music;


	public MonsterKind EnemyMonster;
	public MonsterKind EnemyMonsterAlternative;

	public bool DisableHelperAi;

	public int InitialHP = 20;

	/// <summary>
	/// The Dictionary indexer throws KeyNotFoundException when GoldSetup has no table for this
	/// Campaign.
	/// </summary>
	public int GetWinGoldOnce(DifficultyLevel difficultyLevel)
	{
		return GoldSetup.GoldRewardForMissionOnce[Campaign].GetIntValue(Index, difficultyLevel);
	}

	public int GetWinGoldEveryWin(DifficultyLevel difficultyLevel)
	{
		return GoldSetup.GoldRewardForMissionEveryWin[Campaign].GetIntValue(Index, difficultyLevel);
	}

	public int GetGoldDropLimit(DifficultyLevel difficultyLevel)
	{
		return GoldSetup.GoldDropLimitPerMission[Campaign].GetIntValue(Index, difficultyLevel);
	}

	public int GetWinExpOnce(DifficultyLevel difficultyLevel)
	{
		return ExpSetup.ExpRewardForMissionOnce[Campaign].GetIntValue(Index, difficultyLevel);
	}

	public bool IsEndless()
	{
		return EndlessIndex >= 1;
	}

	/// <summary>
	/// All five sprites are read from CampaignMapUnity.instance before the null check, so that
	/// instance must exist even when currentLevel is null.
	/// </summary>
	public static void SetStarsActive(LevelConfig currentLevel, SpriteRenderer star)
	{
		var starMap0 = CampaignMapUnity.instance.StarMap0;
		var starMap1 = CampaignMapUnity.instance.StarMap1;
		var starMap2 = CampaignMapUnity.instance.StarMap2;
		var starMap3 = CampaignMapUnity.instance.StarMap3;
		var starMap4 = CampaignMapUnity.instance.StarMap4;
		if (currentLevel != null)
		{
			var stars = 0;
			// The completion check guards the CompletedLevels lookup by Name, so a level with no
			// record shows zero stars. For example, ToStars giving 2 selects StarMap2, any count
			// of 4 or more selects StarMap4, and 0 or below selects StarMap0.
			if (Session.sessionPlayer != null && Session.sessionPlayer.IsLevelCompleted(currentLevel))
			{
				stars = Session.ToStars(Session.sessionPlayer.CompletedLevels[currentLevel.Name]);
			}
			if (stars >= 1)
			{
				if (stars >= 2)
				{
				if (stars >= 3)
				{
					if (stars >= 4)
					{
						star.sprite = starMap4;
					}
					else
					{
						star.sprite = starMap3;
					}
				}
				else
				{
					star.sprite = starMap2;
				}
				}
				else
				{
					star.sprite = starMap1;
				}
			}
			else
			{
				star.sprite = starMap0;
			}
		}
		else
		{
			star.sprite = starMap0;
		}
	}

	/// <summary>
	/// Uses the same thresholds as the SpriteRenderer overload. It sets a sprite name from
	/// "star-map-0" to "star-map-4" instead and does not touch CampaignMapUnity.
	/// </summary>
	public static void SetStarsActive(LevelConfig currentLevel, UISprite star)
	{
		if (currentLevel != null)
		{
			var stars = 0;
			if (Session.sessionPlayer != null && Session.sessionPlayer.IsLevelCompleted(currentLevel))
			{
				stars = Session.ToStars(Session.sessionPlayer.CompletedLevels[currentLevel.Name]);
			}
			if (stars >= 1)
			{
				if (stars >= 2)
				{
					if (stars >= 3)
					{
						if (stars >= 4)
						{
							star.spriteName = "star-map-4";
						}
						else
						{
							star.spriteName = "star-map-3";
						}
					}
					else
					{
						star.spriteName = "star-map-2";
					}
				}
				else
				{
					star.spriteName = "star-map-1";
				}
			}
			else
			{
				star.spriteName = "star-map-0";
			}
		}
		else
		{
			star.spriteName = "star-map-0";
		}
	}
}
