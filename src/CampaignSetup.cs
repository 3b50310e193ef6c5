/*
 * Builds the static Campaigns table that maps each Campaign to its CampaignConfig, and lists the
 * campaigns open from the start. The static constructor first creates every config with object and
 * collection initializers. It then walks all levels and stamps each LevelConfig with the Campaign
 * key it sits under, which the level reward getters later rely on. GetUnlockedByDefaultCampaigns
 * filters the finished table through CampaignConfig.IsUnlockedByDefault.
 */
using System.Collections.Generic;

public static class CampaignSetup
{
	/// <summary>
	/// The static constructor adds exactly two entries, HumanCampaign and Campaign.None. Looking up
	/// any other campaign with the indexer throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<Campaign, CampaignConfig> Campaigns;

	static CampaignSetup()
	{
		// HumanCampaign's NeededStars is a base of 0 plus seven Curves whose first arguments are
		// 1, 4, 8, 12, 16, 20 and 24, each with 24 as the second argument. Its DefaultPlayers,
		// MaxDefaultHumanMonsterLevel and both InitialResources fields restate CampaignConfig's
		// initializer values, so changing those defaults does not reach it. Campaign.None lists
		// itself as a requirement, so IsUnlockedByDefault is false for it. Its empty Levels gives
		// GetTotalStars max(0, 0) = 0, and fields it leaves unset, such as BuildingsMinLevel, stay
		// null.
		Campaigns = new Dictionary<Campaign, CampaignConfig>()
		{
			{
				Campaign.HumanCampaign, new CampaignConfig()
				{
					Campaign = Campaign.HumanCampaign,
					CampaignGroup = CampaignGroup.SteamDefense,
					MusicTrack = new List<MusicTrackKind>{MusicTrackKind.Human},
					MnStars = 100,
					Requirements = new List<Campaign>(),
					NeededStars = new lfloat(0f)
					{
						new Curve(1, 24, 0, 1),
						new Curve(4, 24, 1, 1),
						new Curve(8, 24, 1, 1),
						new Curve(12, 24, 1, 1),
						new Curve(16, 24, 1, 1),
						new Curve(20, 24, 1, 2),
						new Curve(24, 24, 0, 0),
					},
					InitialHumanPlayer = new InitialProgress
                    {
                        HeroMonster = MonsterKind.SteamHero,
						Race = Race.Human,
						SessionProgress = new SessionProgress
						{
							BuildingLevel = new Dictionary<BuildingKind, pint>
							{
								{BuildingKind.AntiGroundSingle, 1},
								{BuildingKind.AntiAir, 0},
								{BuildingKind.Barracks, 0},
								{BuildingKind.Rocket, 0},
								{BuildingKind.AntiGroundSplash, 0},
							},

							MonsterLevel =  new Dictionary<MonsterKind, pint>
							{
								{MonsterKind.Atara, 1},
							},
							HeroSpellLevel = new Dictionary<SpellKind, pint>
							{
								{SpellKind.SpawnHero, 1},
								{SpellKind.SteamReload, 0},
							}
						}
					},
					ResearchedSpells = new List<SpellKind>
					{
						SpellKind.SpawnHero
					},
					ComputerRace = Race.Nature,
					BuildingsMinLevel = new Dictionary<BuildingKind, lfloat>(),
					SpellMinLevel = new Dictionary<SpellKind, lfloat>
					{
						{SpellKind.AcidRain, new lfloat() {new Curve(3, int.MaxValue, 1)} },
					},
					MonsterMinLevel = new Dictionary<MonsterKind, lfloat>(),
					AiBuildingsConstructionLevel = new Dictionary<BuildingKind, lfloat>(),
					ComputerMainHP = new lfloat(1000, 1000, 0),
					ComputerMainArmor = new lfloat(14, 3, 0),
					DefaultPlayers = new Dictionary<Player, SessionPlayer>
					{
						{Player.Computer, new SessionPlayer {Name = "Computer", Race = Race.Nature}},
						{Player.ComputerAlly, new SessionPlayer {Name = "ComputerAlly", Race = Race.Nature}},
						{Player.HumanAlly, new SessionPlayer {Name = "HumanAlly", Race = Race.Human}},
						{Player.AgainstAll, new SessionPlayer {Name = "AgainstAll", Race = Race.Aliens}},
						{Player.Neutral, new SessionPlayer {Name = "Neutral", Race = Race.Aliens}}
					},
					MaxDefaultHumanMonsterLevel = 20,
					HumanInitialResources = new GameResourcesLevel
					{
						{ResourceType.Crystal, 250},
					},
					ComputerInitialResources = new GameResourcesLevel
					{
						{ResourceType.Crystal, 0},
					},
					ComputerSkirmishWoodCrustalsRatio = new lfloat((lfloat)2.5555556f),
					Levels = new List<LevelConfig>
					{
						new LevelConfig
						{
							// The 25 levels carry indexes 1 to 25 in list order, with Name equal
							// to Scene, and the last one is "game". Names must stay unique,
							// because lookups by name return the first match and completion
							// records are keyed by Name. Only level01 sets UnlockedByDefault and
							// DontShowUpgradeScreen. Levels that set InitialResources give the
							// human GameResources(0, 250, 0, 0), the same as LevelConfig's
							// default, so every level here ends up with that entry.
							Scene = "level01",
							Name = "level01",
							Index = 1,
							DisableHelperAi = true,
							UnlockedByDefault = true,
							EnemyMonster = MonsterKind.ElfArcher,
							DontShowUpgradeScreen = true,
							InitialResources = new Dictionary<Player, GameResources>
							{
								{
									Player.Human, new GameResources(0, 250, 0, 0)
								}
							}
						},
						new LevelConfig
						{
							Scene = "level02",
							Name = "level02",
							Index = 2,
							DisableHelperAi = true,
							EnemyMonster = MonsterKind.ElfArcher,
							InitialResources = new Dictionary<Player, GameResources>
							{
								{
									Player.Human, new GameResources(0, 250, 0, 0)
								}
							}
						},
						new LevelConfig
						{
							Scene = "level03",
							Name = "level03",
							Index = 3,
							DisableHelperAi = true,
							EnemyMonster = MonsterKind.UnknownMonster,
							EnemyMonsterAlternative = MonsterKind.Ufo
						},
						new LevelConfig
						{
							Scene = "level04",
							Name = "level04",
							Index = 4
						},
						new LevelConfig
						{
							Scene = "level05",
							Name = "level05",
							Index = 5,
							InitialResources = new Dictionary<Player, GameResources>
							{
								{
									Player.Human, new GameResources(0, 250, 0, 0)
								}
							}
						},
						new LevelConfig
						{
							Scene = "level06",
							Name = "level06",
							Index = 6,
							InitialResources = new Dictionary<Player, GameResources>
							{
								{
									Player.Human, new GameResources(0, 250, 0, 0)
								}
							},
							EnemyMonster = MonsterKind.ScorpionBoss
						},
						new LevelConfig
						{
							Scene = "level07",
							Name = "level07",
							Index = 7,
							InitialResources = new Dictionary<Player, GameResources>
							{
								{
									Player.Human, new GameResources(0, 250, 0, 0)
								}
							},
							EnemyMonster = MonsterKind.ElfArcherBoss
						},
						new LevelConfig
						{
							Scene = "level08",
							Name = "level08",
							Index = 8,
							InitialResources = new Dictionary<Player, GameResources>
							{
								{
									Player.Human, new GameResources(0, 250, 0, 0)
								}
							}
						},
						new LevelConfig
						{
							Scene = "level09",
							Name = "level09",
							Index = 9,
							InitialResources = new Dictionary<Player, GameResources>
							{
								{
									Player.Human, new GameResources(0, 250, 0, 0)
								}
							},
							EnemyMonster = MonsterKind.Dragon
						},
						new LevelConfig
						{
							Scene = "level10",
							Name = "level10",
							Index = 10,
							InitialResources = new Dictionary<Player, GameResources>
							{
								{
									Player.Human, new GameResources(0, 250, 0, 0)
								}
							}
						},
						new LevelConfig
						{
							Scene = "level11",
							Name = "level11",
							Index = 11
						},
						new LevelConfig
						{
							Scene = "level12",
							Name = "level12",
							Index = 12
						},
						new LevelConfig
						{
							Scene = "level13",
							Name = "level13",
							Index = 13
						},
						new LevelConfig
						{
							Scene = "level14",
							Name = "level14",
							Index = 14
						},
						new LevelConfig
						{
							Scene = "level15",
							Name = "level15",
							Index = 15
						},
						new LevelConfig
						{
							Scene = "level16",
							Name = "level16",
							Index = 16
						},
						new LevelConfig
						{
							Scene = "level17",
							Name = "level17",
							Index = 17
						},
						new LevelConfig
						{
							Scene = "level18",
							Name = "level18",
							Index = 18
						},
						new LevelConfig
						{
							Scene = "level19",
							Name = "level19",
							Index = 19
						},
						new LevelConfig
						{
							Scene = "level20",
							Name = "level20",
							Index = 20
						},
						new LevelConfig
						{
							Scene = "level21",
							Name = "level21",
							Index = 21
						},
						new LevelConfig
						{
							Scene = "level22",
							Name = "level22",
							Index = 22
						},
						new LevelConfig
						{
							Name = "level23",
							Scene = "level23",
							Index = 23
						},
						new LevelConfig
						{
							Scene = "level24",
							Name = "level24",
							Index = 24
						},
						new LevelConfig
						{
							Scene = "game",
							Name = "game",
							Index = 25
						}
					}
				}
			},
			{
				Campaign.None, new CampaignConfig
				{
					Requirements = new List<Campaign>
					{
						Campaign.None
					},
					NeededStars = 0,
					Levels = new List<LevelConfig>()
				}
			}
		};

		// This runs after the dictionary is built because an initializer cannot refer to the key
		// it is stored under. Without this pass every LevelConfig.Campaign keeps its default
		// value, and the GoldSetup and ExpSetup lookups in LevelConfig would index the wrong
		// campaign or throw.
		foreach (var kvp in Campaigns)
		{
			foreach (var levelConfig in kvp.Value.Levels)
			{
				levelConfig.Campaign = kvp.Key;
			}
		}
	}

	/// <summary>
	/// Builds a fresh list on each call, in the dictionary's enumeration order. With the shown
	/// data, Campaign.None is always left out, and HumanCampaign is included only when
	/// GlobalSetup.AllowedCampaigns contains it.
	/// </summary>
	public static List<CampaignConfig> GetUnlockedByDefaultCampaigns()
	{
		var campaigns = new List<CampaignConfig>();
		foreach (var campaignConfig in Campaigns.Values)
		{
			if (campaignConfig.IsUnlockedByDefault())
			{
				campaigns.Add(campaignConfig);
			}
		}
		return campaigns;
	}
}
