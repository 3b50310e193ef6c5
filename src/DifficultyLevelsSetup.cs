/*
 * Holds difficulty tuning tables and two helpers. DifficultyLevels maps a difficulty to
 * per-setting float values, PerLevel holds a base config and per-difficulty configs for named
 * scenes, and the two monster-level tables give level curves per campaign and player, with
 * optional curves per monster kind. DifficultyLevelConfig.Get returns 1 for any setting a config
 * leaves out, so a config only needs to list the settings it changes. The helpers turn rubies
 * spent and mission wins into extra monster levels by flooring a quotient.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every table below is built with collection initializers, which call Add. Listing the same
/// setting twice in one config therefore throws ArgumentException while the static fields are being
/// initialized.
/// </summary>
internal class DifficultyLevelConfig : Dictionary<DifficultySetting, float>
{
	public DifficultyLevelConfig()
	{}

	/// <summary>
	/// Uses 1f as the value for any missing key. For example, the level06 BaseConfig has no
	/// HeroDefaultSpellDelay entry, so Get(HeroDefaultSpellDelay) on it returns 1, while on the
	/// Hard config it returns 0.3.
	/// </summary>
	public float Get(DifficultySetting ds)
	{
		if (ContainsKey(ds))
			return this[ds];
		else
			return 1f;
	}
}

/// <summary>
/// The constructor sets nothing, so BaseConfig and PerLevel stay null unless an initializer fills
/// them. In the level06 entry, PerLevel holds only God.
/// </summary>
internal class DifficultyLevelSetup
{
	public DifficultyLevelConfig BaseConfig;
	public Dictionary<DifficultyLevel, DifficultyLevelConfig> PerLevel;

	public DifficultyLevelSetup()
	{}
}

static class DifficultyLevelsSetup
{
	/// <summary>
	/// Number of wins that makes one extra monster level in GetAddMonsterLevelByEveryWin.
	/// </summary>
	private const int AddMonsterLevelByEveryMissionWin = 5;

	#region DifficultyLevels

	/// <summary>
	/// Has entries only for Normal, Hard, Insane and God, so indexing it with Easy throws
	/// KeyNotFoundException. From Normal to God, HeroDefaultSpellDelay goes 0.5, 0.3, 0.1, 0.01.
	/// Insane is the only level with 0.5 for the three other settings; the other three levels use 0
	/// for them.
	/// </summary>
	internal static Dictionary<DifficultyLevel, DifficultyLevelConfig> DifficultyLevels =
		new Dictionary<DifficultyLevel, DifficultyLevelConfig>
	{
		{DifficultyLevel.Normal, new DifficultyLevelConfig
			{
				{DifficultySetting.FirstWaveDelay,       0f},
				{DifficultySetting.DelayBetweenWaves,    0f},
				{DifficultySetting.InitialResources,     0f},
				{DifficultySetting.HeroDefaultSpellDelay, 0.5f}
			}
		},
		{DifficultyLevel.Hard, new DifficultyLevelConfig
			{
				{DifficultySetting.FirstWaveDelay,       0f},
				{DifficultySetting.DelayBetweenWaves,    0f},
				{DifficultySetting.InitialResources,     0f},
				{DifficultySetting.HeroDefaultSpellDelay, 0.3f}
			}
		},
		{DifficultyLevel.Insane, new DifficultyLevelConfig
			{
				{DifficultySetting.FirstWaveDelay,       0.5f},
				{DifficultySetting.DelayBetweenWaves,    0.5f},
				{DifficultySetting.InitialResources,     0.5f},
				{DifficultySetting.HeroDefaultSpellDelay, 0.1f}
			}
		},
		{DifficultyLevel.God, new DifficultyLevelConfig
			{
				{DifficultySetting.FirstWaveDelay,       0f},
				{DifficultySetting.DelayBetweenWaves,    0f},
				{DifficultySetting.InitialResources,     0f},
				{DifficultySetting.HeroDefaultSpellDelay, 0.01f}
			}
		},
	};

	#endregion

	/// <summary>
	/// Keyed by scene name with the default string comparer, so lookups are ordinal and
	/// case-sensitive. "level06" is the only scene listed.
	/// </summary>
	internal static Dictionary<string, DifficultyLevelSetup> PerLevel =
		new Dictionary<string, DifficultyLevelSetup>
	{
		{"level06", new DifficultyLevelSetup 
			{
				BaseConfig = new DifficultyLevelConfig
				{
					{DifficultySetting.FirstWaveDelay,       0f},
					{DifficultySetting.DelayBetweenWaves,    0f},
					{DifficultySetting.InitialResources,     0f}
				},
				PerLevel = new Dictionary<DifficultyLevel, DifficultyLevelConfig>
				{
					{DifficultyLevel.God, new DifficultyLevelConfig
						{
							{DifficultySetting.FirstWaveDelay,       0f},
							{DifficultySetting.DelayBetweenWaves,    0f},
							{DifficultySetting.InitialResources,     0f}
						}
					}
				}
			}
		}
	};

	#region DefaultMonsterLevelByScene
	
	/// <summary>
	/// Settings default level values for game sceness and players
	/// </summary>
	public static Dictionary<Campaign, Dictionary<Player, lfloat>> DefaultMonsterLevelByScene = 
		new Dictionary<Campaign, Dictionary<Player, lfloat>>
	{
		{Campaign.Demo, new Dictionary<Player, lfloat>
			{
				{Player.Human,     (lfloat)0f },
				{Player.HumanAlly, (lfloat)0f },
				{Player.Neutral,   (lfloat)0f },
				{Player.AgainstAll, (lfloat)0f },
				{Player.Computer,  (lfloat)0f }
			}
		},
		{Campaign.HumanCampaign, new Dictionary<Player, lfloat>
			{
				{Player.Human,     (lfloat)0f },
				{Player.HumanAlly, (lfloat)0f },
				{Player.Neutral,   (lfloat)0f },
				{Player.AgainstAll, (lfloat)0f },
				{Player.Computer,  new lfloat(0f, 0f, 0f)
				{	
					new Curve(DifficultyLevel.Easy, 1, int.MaxValue, -20, 1.5f),
					new Curve(DifficultyLevel.Normal, 1, int.MaxValue, -15, 1.5f),
					new Curve(DifficultyLevel.Hard, 1, int.MaxValue, -10, 1.5f),
					new Curve(DifficultyLevel.Insane, 1, int.MaxValue, -5, 1.5f)
				}},
				{Player.ComputerAlly, new lfloat(0f, 0f, 0f)
				{
					new Curve(DifficultyLevel.Easy, 1, int.MaxValue, -20, 2),
					new Curve(DifficultyLevel.Normal, 1, int.MaxValue, -15, 2),
					new Curve(DifficultyLevel.Hard, 1, int.MaxValue, -10, 2),
					new Curve(DifficultyLevel.Insane, 1, int.MaxValue, -5, 2),
					new Curve(25, int.MaxValue, 5, 1.5f),
				}}
			}
		},
		{Campaign.NatureCampaign, new Dictionary<Player, lfloat>
			{
				{Player.Human,     (lfloat)0f },
				{Player.HumanAlly, (lfloat)0f },
				{Player.Neutral,   (lfloat)0f },
				{Player.AgainstAll, (lfloat)0f },
				{Player.Computer,  new lfloat(0f, 0f, 0f)
			    {
					new Curve(DifficultyLevel.Easy, 1, int.MaxValue, -15, 1),
					new Curve(DifficultyLevel.Normal, 1, int.MaxValue, -10, 1),
					new Curve(DifficultyLevel.Hard, 1, int.MaxValue, -5, 1),
					new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 0, 1),
					new Curve(24, 24, 5, 0),
					new Curve(25, int.MaxValue, 5, 1)
				}},
				{Player.ComputerAlly, new lfloat(0f, 0f, 0f)
			    {
					new Curve(DifficultyLevel.Easy, 1, int.MaxValue, -20, 1),
					new Curve(DifficultyLevel.Normal, 1, int.MaxValue, -15, 1),
					new Curve(DifficultyLevel.Hard, 1, int.MaxValue, -10, 1),
					new Curve(DifficultyLevel.Insane, 1, int.MaxValue, -5, 1)
				}}			
			}
		},
		{Campaign.AliensCampaign, new Dictionary<Player, lfloat>
			{
				{Player.Human,     (lfloat)0f },
				{Player.HumanAlly, (lfloat)0f },
				{Player.Neutral,   (lfloat)0f },
				{Player.AgainstAll, (lfloat)0f },
				{Player.Computer, new lfloat(0f, 0f, 0f)
				{
					new Curve(DifficultyLevel.Easy, 1, int.MaxValue, -20, 1),
					new Curve(DifficultyLevel.Normal, 1, int.MaxValue, -15, 1),
					new Curve(DifficultyLevel.Hard, 1, int.MaxValue, -10, 1),
					new Curve(DifficultyLevel.Insane, 1, int.MaxValue, -5, 1)
				}},
				{Player.ComputerAlly, new lfloat(0f, 0f, 0f)
				{
					new Curve(DifficultyLevel.Easy, 1, int.MaxValue, -20, 1),
					new Curve(DifficultyLevel.Normal, 1, int.MaxValue, -15, 1),
					new Curve(DifficultyLevel.Hard, 1, int.MaxValue, -10, 1),
					new Curve(DifficultyLevel.Insane, 1, int.MaxValue, -5, 1)
				}}			
			}
		},
		{Campaign.Update, new Dictionary<Player, lfloat>
			{
				{Player.Human,     (lfloat)0f },
				{Player.HumanAlly, (lfloat)0f },
				{Player.Neutral,   (lfloat)0f },
				{Player.AgainstAll, (lfloat)0f },
				{Player.Computer, new lfloat(0f, 0f, 0f)
				{
					new Curve(DifficultyLevel.Easy, 1, int.MaxValue, -30, 10),
					new Curve(DifficultyLevel.Normal, 1, int.MaxValue, -25, 10),
					new Curve(DifficultyLevel.Hard, 1, int.MaxValue, -15, 10),
					new Curve(DifficultyLevel.Insane, 1, int.MaxValue, -5, 10),
				}}
			}
		}
	};
	#endregion

	#region OvrrideMonsterLevelByScene
	/// <summary>
	/// Only NatureCampaign gives curves, for BombBug under Player.Human; every other player map is
	/// empty. Demo has no entry here, although DefaultMonsterLevelByScene has one, so indexing this
	/// table with Demo throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<Campaign, Dictionary<Player, Dictionary<MonsterKind, nfloat>>> 
		OvrrideMonsterLevelByScene = new Dictionary<Campaign, Dictionary<Player, Dictionary<MonsterKind, nfloat>>>
	{		
		{Campaign.HumanCampaign,   new Dictionary<Player, Dictionary<MonsterKind, nfloat>>
			{
				{ Player.Human, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.HumanAlly, new Dictionary<MonsterKind, nfloat>{} },
				{ Player.Computer, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.ComputerAlly, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.Neutral, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.AgainstAll, new Dictionary<MonsterKind, nfloat>{} }
			}
		},
		{Campaign.NatureCampaign,   new Dictionary<Player, Dictionary<MonsterKind, nfloat>>
			{
				{ Player.Human, new Dictionary<MonsterKind, nfloat>
					{
						{MonsterKind.BombBug, new nfloat
							{ 
								new Curve(DifficultyLevel.Easy, 1, int.MaxValue, -20, 1),
								new Curve(DifficultyLevel.Normal, 1, int.MaxValue, -15, 1),
								new Curve(DifficultyLevel.Hard, 1, int.MaxValue, -10, 1),
								new Curve(DifficultyLevel.Insane, 1, int.MaxValue, -5, 1)
							}
					}}
				},
				{ Player.HumanAlly,  new Dictionary<MonsterKind, nfloat>{} },
				{ Player.Computer, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.ComputerAlly, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.Neutral, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.AgainstAll, new Dictionary<MonsterKind, nfloat>{} }
			}
		},
		{Campaign.AliensCampaign,  new Dictionary<Player, Dictionary<MonsterKind, nfloat>>
			{
				{ Player.Human, new Dictionary<MonsterKind, nfloat>{} },
				{ Player.HumanAlly, new Dictionary<MonsterKind, nfloat>{} },
				{ Player.Computer, new Dictionary<MonsterKind, nfloat>{} },
				{ Player.ComputerAlly, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.Neutral, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.AgainstAll, new Dictionary<MonsterKind, nfloat>{} }
				
			}
		},
		{Campaign.Update,  new Dictionary<Player, Dictionary<MonsterKind, nfloat>>
			{
				{ Player.Human, new Dictionary<MonsterKind, nfloat>() },
				{ Player.HumanAlly, new Dictionary<MonsterKind, nfloat>() },
				{ Player.Computer, new Dictionary<MonsterKind, nfloat>{} },
				{ Player.ComputerAlly, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.Neutral, 	new Dictionary<MonsterKind, nfloat>{} },
				{ Player.AgainstAll, new Dictionary<MonsterKind, nfloat>{} }
			}
		}
	};

	#endregion

	/// <summary>
	/// Converts to float before dividing and floors the result. For example, with a partner value
	/// of 100, 250 rubies give 2.5, which becomes 2. A negative input floors downward: -1 gives
	/// -0.01, which becomes -1.
	/// </summary>
	public static int GetAddMonsterLevelBySpentRubies(int currentConsumedRubies)
	{
		return Mathf.FloorToInt((float)currentConsumedRubies / PartnerSetup.CurrentPartnerConfig.AddMonsterLevelBySpentRubies);
	}

	public static int GetAddMonsterLevelByEveryWin(int currentLevelWinCount)
	{
		// Floors wins divided by 5. For example, 12 wins give 2.4, which becomes 2, and 4 wins
		// give 0.
		return Mathf.FloorToInt(currentLevelWinCount / (float)AddMonsterLevelByEveryMissionWin);
	}
}
