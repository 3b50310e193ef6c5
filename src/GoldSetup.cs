/*
 * Keeps the game's gold economy tables in static dictionaries: unlock and upgrade costs for
 * buildings, spells and monsters, per-campaign mission rewards and drop limits, and drop settings
 * per monster and building kind. The static constructor fills every table once, and nothing in
 * this class rebuilds them afterwards. Costs and rewards are lfloat values made from Curve pieces.
 * MonsterUnlockCost and SpellUnlockCost read the level-1 value of the upgrade tables, and
 * MonsterConfig reads MonsterUpgradeCost and MonsterDrop when it builds per-level settings.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GoldSetup
{
	/// <summary>
	/// A plain int rather than an lfloat table, so it has no per-level or per-kind value.
	/// </summary>
	public static int MedPackUseCost;

// constant unlock costs for buildings (they are never reset)
	public static Dictionary<BuildingKind, lfloat> BuildingResearchUnlockCost;

	/// <summary>
	/// Healing is set to 0 through an implicit conversion to lfloat. Every other spell is an lfloat
	/// plus one Curve, and SpellUnlockCost reads the level-1 value of these entries.
	/// </summary>
	public static Dictionary<SpellKind, lfloat> SpellUpgradeCost;
	/// <summary>
	/// Feeds MonsterUnlockCost, which reads level 1, and MonsterConfig.GetUpgradeCost, which reads
	/// any level and floors the result at 0. A kind missing here unlocks at int.MaxValue but
	/// upgrades for 0.
	/// </summary>
	public static Dictionary<MonsterKind, lfloat> MonsterUpgradeCost;

	/// <summary>
	/// Campaign1 is the only key, so looking up any other Campaign with the indexer would throw
	/// KeyNotFoundException.
	/// </summary>
	public static Dictionary<Campaign, lfloat> GoldRewardForMissionOnce;
	/// <summary>
	/// Same Campaign1-only keying as GoldRewardForMissionOnce.
	/// </summary>
	public static Dictionary<Campaign, lfloat> GoldRewardForMissionEveryWin;

	/// <summary>
	/// MonsterConfig.MakeLevel reads this table with the indexer, so every MonsterKind whose level
	/// config is built needs an entry here or that lookup throws. The entries with a bare
	/// DropConfig satisfy the lookup and leave all three settings at their defaults.
	/// </summary>
	public static Dictionary<MonsterKind, DropConfig> MonsterDrop;
	public static Dictionary<Campaign, lfloat> GoldDropLimitPerMission;
	/// <summary>
	/// Its keys are defence buildings, none of which appear in BuildingResearchUnlockCost.
	/// </summary>
	public static Dictionary<BuildingKind, DropConfig> BuildingDrop;

	/// <summary>
	/// Each field starts as a default GameResourcesLevel. An object initializer therefore replaces
	/// only the fields it names, and no field is left null.
	/// </summary>
	public class DropConfig
	{
		public GameResourcesLevel DropChance = new GameResourcesLevel();
		public GameResourcesLevel DropPercent = new GameResourcesLevel(); // according to enemy gold
		public GameResourcesLevel DropAbsolute = new GameResourcesLevel();
	}

	/// <summary>
	/// C# runs this once, on first access to any GoldSetup member, so the tables are filled before
	/// the helper methods read them. An exception thrown here would make every later use of
	/// GoldSetup fail with TypeInitializationException.
	/// </summary>
	static GoldSetup()
	{
		MedPackUseCost = 1;

		// In every entry the first two lfloat arguments are equal and the Curve passes 1, 1 and a
		// constant, for example 1000 and 4000 for Chest.
		BuildingResearchUnlockCost = new Dictionary<BuildingKind, lfloat>
		{
			{ BuildingKind.ChristmasTree, new lfloat(1000, 1000, 0f)
				.Add(new Curve(1, 1, -1000))
			},
			{ BuildingKind.Chest, new lfloat(1000, 1000, 0f)
				.Add(new Curve(1, 1, 4000))
			},
			{ BuildingKind.Pillar, new lfloat(2000, 2000, 0f)
				.Add(new Curve(1, 1, 18000))
			},
			{ BuildingKind.HealingStream, new lfloat(10000, 10000, 0f)
				.Add(new Curve(1, 1, 90000))
			},
			{ BuildingKind.MonstersMenagerie, new lfloat(20000, 20000, 0f)
				.Add(new Curve(1, 1, 380000))
			}
		};

		// The entries follow the same lfloat-plus-Curve layout as the building table, with
		// Corruption pairing 250 with a -250 Curve.
		SpellUpgradeCost = new Dictionary<SpellKind, lfloat>
		{
			{ SpellKind.Healing, 0 }, // reset on prestige
			{ SpellKind.Corruption, new lfloat(250, 250, 0f)
				.Add(new Curve(1, 1, -250))
			},
			{ SpellKind.CrystalTrap, new lfloat(500, 500, 0f)
				.Add(new Curve(1, 1, 2000))
			},
			{ SpellKind.LightningStorm, new lfloat(2000, 2000, 0f)
				.Add(new Curve(1, 1, 8000))
			},
			{ SpellKind.GoldBonus, new lfloat(10000, 10000, 0f)
				.Add(new Curve(1, 1, 40000))
			},
			{ SpellKind.TimeSlowdown, new lfloat(40000, 40000, 0f)
				.Add(new Curve(1, 1, 80000))
			}
		};
		// The two rosters reuse the same number pairs. SawMachine matches Mastadont, SteamoCopter
		// matches MastadontSmall, Cannon matches Scorpion, SteamTank matches Druid, Airship
		// matches ElfArcher and RevoGirl matches Dragon. Atara, SteamHero, Hammer and Elf share
		// 250 with a -250 Curve. A change to one of these entries therefore has a counterpart to
		// check.
		MonsterUpgradeCost = new Dictionary<MonsterKind, lfloat>
		{
			// zero level heroes reset on prestige
			{ MonsterKind.Atara, new lfloat(250, 250, 0f)
				.Add(new Curve(1, 1, -250))
			},
			{ MonsterKind.Mastadont, new lfloat(250, 250, 0f)
				.Add(new Curve(1, 1, 2250))
			},
			{ MonsterKind.MastadontSmall, new lfloat(500, 500, 0f)
				.Add(new Curve(1, 1, 9500))
			},
			{ MonsterKind.Scorpion, new lfloat(1000, 1000, 0f)
				.Add(new Curve(1, 1, 14000))
			},
			{ MonsterKind.ElfArcher, new lfloat(2000, 2000, 0f)
				.Add(new Curve(1, 1, 38000))
			},
			{ MonsterKind.Druid, new lfloat(2500, 2500, 0f)
				.Add(new Curve(1, 1, 47500))
			},
			{ MonsterKind.Dragon, new lfloat(5000, 5000, 0f)
				.Add(new Curve(1, 1, 145000))
			},
			{ MonsterKind.SteamHero, new lfloat(250, 250, 0f)
				.Add(new Curve(1, 1, -250))
			},
			{ MonsterKind.Hammer, new lfloat(250, 250, 0f)
				.Add(new Curve(1, 1, -250))
			},
			{ MonsterKind.SawMachine, new lfloat(250, 250, 0f)
				.Add(new Curve(1, 1, 2250))
			},
			{ MonsterKind.SteamoCopter, new lfloat(500, 500, 0f)
				.Add(new Curve(1, 1, 9500))
			},
			{ MonsterKind.Cannon, new lfloat(1000, 1000, 0f)
				.Add(new Curve(1, 1, 14000))
			},
			{ MonsterKind.SteamTank, new lfloat(2500, 2500, 0f)
				.Add(new Curve(1, 1, 47500))
			},
			{ MonsterKind.Airship, new lfloat(2000, 2000, 0f)
				.Add(new Curve(1, 1, 38000))
			},
			{ MonsterKind.RevoGirl, new lfloat(5000, 5000, 0f)
				.Add(new Curve(1, 1, 145000))
			},
			{ MonsterKind.Elf, new lfloat(250, 250, 0f)
				.Add(new Curve(1, 1, -250))
			}
		};

		// Each DifficultyLevel gets one Curve, passing 1 and int.MaxValue followed by the same
		// amount twice. The amounts rise by 100 per difficulty, from 500 on Easy to 800 on Insane.
		GoldRewardForMissionOnce = new Dictionary<Campaign, lfloat> // given for every reward star
		{
			{ Campaign.Campaign1, new lfloat(0, 0, 0f)
				.Add(new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 500, 500))
				.Add(new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 600, 600))
				.Add(new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 700, 700))
				.Add(new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 800, 800))
			}
		};
		// Uses the same layout with 300 to 600, so at each difficulty the every-win amount is 200
		// below the one-time amount.
		GoldRewardForMissionEveryWin = new Dictionary<Campaign, lfloat> // every time player wins the mission
		{
			{ Campaign.Campaign1, new lfloat(0, 0, 0f)
				.Add(new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 300, 300))
				.Add(new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 400, 400))
				.Add(new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 500, 500))
				.Add(new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 600, 600))
			}
		};

		// Where a kind has a non-zero absolute drop in one of the three GameResourcesLevel slots,
		// its DropChance in that slot is non-zero too. Examples are Scorpion, with chance (0, 1,
		// 0) and absolute (0, 5, 0), and RevoGirl, with 0.1 and 100 in the third slot. DropPercent
		// is set only for the six kinds from Hammer to Airship, each with null in its third slot.
		MonsterDrop = new Dictionary<MonsterKind, DropConfig>
		{
			{ MonsterKind.Atara, new DropConfig
			    {
					DropChance = new GameResourcesLevel(1, 0, 0),
					DropAbsolute = new GameResourcesLevel(5, 0, 0),
				}
			},
			{ MonsterKind.SteamHero, new DropConfig
			    {
			    }
			},
			{ MonsterKind.RevoGirl, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f),
					DropAbsolute = new GameResourcesLevel(0, 0, 100),
				}
			},
			{ MonsterKind.Hammer, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f),
					DropPercent = new GameResourcesLevel(1, 1, null), // same amount of gold as Enemy gave
					DropAbsolute = new GameResourcesLevel(0, 0, 100),
				}
			},
			{ MonsterKind.SawMachine, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.2f),
					DropPercent = new GameResourcesLevel(1, 1, null), // same amount of gold as Enemy gave
					DropAbsolute = new GameResourcesLevel(0, 0, 500),
				}
			},
			{ MonsterKind.SteamoCopter, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.2f),
					DropPercent = new GameResourcesLevel(1, 1, null), // same amount of gold as Enemy gave
					DropAbsolute = new GameResourcesLevel(0, 0, 500),
				}
			},
			{ MonsterKind.Cannon, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.2f),
					DropPercent = new GameResourcesLevel(1, 1, null), // same amount of gold as Enemy gave
					DropAbsolute = new GameResourcesLevel(0, 0, 1000),
				}
			},
			{ MonsterKind.SteamTank, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.2f),
					DropPercent = new GameResourcesLevel(1, 1, null), // same amount of gold as Enemy gave
					DropAbsolute = new GameResourcesLevel(0, 0, 5000),
				}
			},
			{ MonsterKind.Airship, new DropConfig
			    {
					DropChance = new GameResourcesLevel(1, 1, 1),
					DropPercent = new GameResourcesLevel(1, 1, null), // same amount of gold as Enemy gave
					DropAbsolute = new GameResourcesLevel(0, 0, 800),
				}
			},
			{ MonsterKind.Elf, new DropConfig
			    {
					DropChance = new GameResourcesLevel(1, 1, 0.2f),
					DropAbsolute = new GameResourcesLevel(0, 0, 500),
				}
			},
			{ MonsterKind.Scorpion, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0, 1, 0),
					DropAbsolute = new GameResourcesLevel(0, 5, 0),
				}
			},
			{ MonsterKind.ElfArcher, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0, 1, 0),
					DropAbsolute = new GameResourcesLevel(0, 7, 0),
				}
			},
			{ MonsterKind.Mastadont, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0, 1, 0),
					DropAbsolute = new GameResourcesLevel(0, 20, 0),
				}
			},
			{ MonsterKind.MastadontSmall, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0, 1, 0),
					DropAbsolute = new GameResourcesLevel(0, 15, 0),
				}
			},
			{ MonsterKind.ScorpionBoss, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0, 1, 0),
					DropAbsolute = new GameResourcesLevel(0, 50, 0),
				}
			},
			{ MonsterKind.MastadontBoss, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0, 1, 0),
					DropAbsolute = new GameResourcesLevel(0, 250, 0),
				}
			},
			{ MonsterKind.Eagle, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0, 1, 0),
					DropAbsolute = new GameResourcesLevel(0, 10, 0),
				}
			},
			{ MonsterKind.Ent, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0, 1, 0),
					DropAbsolute = new GameResourcesLevel(0, 40, 0),
				}
			},
			{ MonsterKind.Druid, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0, 1, 0),
					DropAbsolute = new GameResourcesLevel(0, 6, 0),
				}
			},
			{ MonsterKind.Dragon, new DropConfig
			    {
					DropChance = new GameResourcesLevel(0, 1, 0),
					DropAbsolute = new GameResourcesLevel(0, 50, 0),
				}
			},
			{ MonsterKind.LightningBall, new DropConfig()
			},
			{ MonsterKind.Tornado, new DropConfig()
			},
			{ MonsterKind.RootTrap, new DropConfig()
			},
			{ MonsterKind.WallPlant, new DropConfig()
			},
			{ MonsterKind.GiantAnt, new DropConfig()
			},
			{ MonsterKind.GiantAntSmall, new DropConfig()
			},
			{ MonsterKind.ScorpionSmall, new DropConfig()
			},
			{ MonsterKind.ElfArcherBoss, new DropConfig()
			},
			{ MonsterKind.EagleSmall, new DropConfig()
			},
			{ MonsterKind.EagleBoss, new DropConfig()
			},
			{ MonsterKind.EntSmall, new DropConfig()
			},
			{ MonsterKind.EntBoss, new DropConfig()
			},	
			{ MonsterKind.CannonSmall, new DropConfig()
			},
			{ MonsterKind.CannonBoss, new DropConfig()
			},
			{ MonsterKind.EnergyWall, new DropConfig()
			},
			{ MonsterKind.SawMachineSmall, new DropConfig()
			},
			{ MonsterKind.SawMachineBoss, new DropConfig()
			},
			{ MonsterKind.SawMachineCrystal, new DropConfig()
			},
			{ MonsterKind.SteamTankSmall, new DropConfig()
			},
			{ MonsterKind.SteamTankBoss, new DropConfig()
			},
			{ MonsterKind.RevoGirlSmall, new DropConfig()
			},
			{ MonsterKind.SteamHeroEnemy, new DropConfig()
			},
			{ MonsterKind.AlienHero, new DropConfig()
			},
			{ MonsterKind.AlienWithGun, new DropConfig()
			},
			{ MonsterKind.WalkingMine, new DropConfig()
			},
			{ MonsterKind.DeathBall, new DropConfig()
			},
			{ MonsterKind.Disenergizer, new DropConfig()
			},
			{ MonsterKind.MindController, new DropConfig()
			},
			{ MonsterKind.Interceptor, new DropConfig()
			},
			{ MonsterKind.Ufo, new DropConfig()
			},
			{ MonsterKind.SteamoCopterBoss, new DropConfig()
			},{ MonsterKind.HammerBoss, new DropConfig()
			}
		};

		// Every difficulty passes 300 as the fourth Curve argument, while the fifth rises by 125
		// per step: 500, 625, 750 and 875.
		GoldDropLimitPerMission = new Dictionary<Campaign, lfloat>
		{
			{ Campaign.Campaign1, new lfloat(0, 0, 0f)
				.Add(new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 300, 500))
				.Add(new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 300, 625))
				.Add(new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 300, 750))
				.Add(new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 300, 875))
			}
		};

		// All five kinds get a bare DropConfig, so each of their drop settings keeps its default
		// GameResourcesLevel.
		BuildingDrop = new Dictionary<BuildingKind, DropConfig>
		{
			{ BuildingKind.AntiAir, new DropConfig()
			},
			{ BuildingKind.AntiGroundSingle, new DropConfig()
			},
			{ BuildingKind.AntiGroundSplash, new DropConfig()
			},
			{ BuildingKind.Barracks, new DropConfig()
			},
			{ BuildingKind.Rocket, new DropConfig()
			},
		};
	}

	/// <summary>
	/// The unlock price is the level-1 value of the monster's MonsterUpgradeCost entry. A missing
	/// entry is logged as an error and answered with int.MaxValue instead of throwing.
	/// </summary>
	public static int MonsterUnlockCost(MonsterKind monster)
	{
		lfloat levels;
		if (MonsterUpgradeCost.TryGetValue(monster, out levels))
		{
			return levels.GetIntValue(1);
		}

		Debug.LogError("No GoldSetup.MonsterUpgradeCost for " + monster);
		return int.MaxValue;
	}

	/// <summary>
	/// Uses the same lookup and the same int.MaxValue fallback as MonsterUnlockCost, applied to
	/// SpellUpgradeCost.
	/// </summary>
	public static int SpellUnlockCost(SpellKind spell)
	{
		lfloat levels;
		if (SpellUpgradeCost.TryGetValue(spell, out levels))
		{
			return levels.GetIntValue(1);
		}

		Debug.LogError("No SpellUnlockCost[spell] for " + spell);
		return int.MaxValue;
	}
}
