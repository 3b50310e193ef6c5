/*
 * Builds one fixed table of monster definitions and answers lookups by MonsterKind. Each
 * definition holds unit stats, spell lists, death spells, costs, build cooldowns and prerequisite
 * kinds, for the Human, Nature, Neutral, Aliens and Effects races. The static constructor fills
 * MonsterList from a single collection initializer and then indexes each entry into the Monsters
 * dictionary, so every public method relies on that constructor having finished. GetMonsterConfig
 * and GetOriginalMonsterConfig return the stored MonsterConfig object itself, shared by all
 * callers, while GetMonsterLevelConfig, GetMonsterUpgradeCost and OverrideAggroMemory pass it to
 * MakeLevel for a given level. A kind absent from the table is reported through Unity's
 * Debug.LogError and answered with null, or with 1 by GetMaxLevel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static class: it cannot be instantiated, and its only state is the two static fields below,
/// built once by the static constructor and read by the lookup methods.
/// </summary>
public static class MonstersSetup
{
	/// <summary>
	/// Index from MonsterKind to its definition. It stores the very MonsterConfig objects held in
	/// MonsterList, not copies: MonsterConfig is a reference type, since the lookups can return
	/// null for it. A change made through a returned config is therefore seen by every later lookup
	/// of that kind.
	/// </summary>
	static Dictionary<MonsterKind, MonsterConfig> Monsters;
	/// <summary>
	/// Every definition in declaration order. Apart from the loop that fills Monsters, none of the
	/// methods below read it; all lookups go through the dictionary.
	/// </summary>
	static List<MonsterConfig> MonsterList;

	/// <summary>
	/// Runs once, on the first access to the class, which in practice is the first call to any
	/// public method below, and finishes before that call proceeds. If it throws, for instance
	/// because Dictionary.Add meets the same MonsterKind twice, the runtime raises a
	/// TypeInitializationException and every later use of the class in that application domain
	/// fails the same way.
	/// </summary>
	static MonstersSetup()
	{
		// All definitions sit in one collection initializer, which the marker comments split into
		// Human, nature, aliens and special runs; the Race.Neutral variants (Small, Boss and
		// others) sit inside the nature run. Any property an initializer omits keeps whatever the
		// MonsterConfig, UnitConfig or SpellConfig constructor leaves, so entries that skip MinZ,
		// Mass, Armor or RotationSpeed differ from those that set them. In every entry that sets
		// both, BuyCost equals ResearchCost, but nothing here ties the two, so editing one leaves
		// the other unchanged.
		MonsterList = new List<MonsterConfig>()
		{
			// Human
			new MonsterConfig() 
			{
				// Human hero entry with InitialPollSize 1 and MaxLevel 85; it is the only entry
				// that sets ShowBullets. Its Category combines five flags, Hero among them, and
				// its PunchResistance of 99999 matches every other Hero-flagged entry. UnitConfig
				// sets MaxEnergy 14, InitialEnergy 999 and EnergyRegenSpeed 0. SteamHeroEnemy and
				// AlienHero reuse its speed, HP, armor and aggro numbers but drop Mechanical,
				// DamageEffects, the Z range and the energy fields.
				MonsterKind = MonsterKind.SteamHero,
				InitialPollSize = 1,
				MaxLevel = 85,
				BuildCooldown = 5,
				ShowBullets = true,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					RotationSpeed = 10f,
					Speed = 3,
					VisionRange = 14,
					MinZ = -0.5f,
					MaxZ = -0.5f,
					Race = Race.Human,
					Mass = 300,
					MaxHP = 1000,
					AutoHealSpeed = 30,
					AutoHealDelay = 2, //sec
					HealthBarOffset = new Vector3(0, 3f, -1.5f),
					HealthBarSizeScale = 1.25f,
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Mechanical | UnitCategory.Armored | UnitCategory.Hero,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					Armor = 20,
					PunchResistance = 99999,
					HalfWidth = 0.25f,
					AggroRangeFront = 15,
					AggroRangeBack = 15,
					MaxEnergy = 14,
					InitialEnergy = 999,
					EnergyRegenSpeed = 0
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// The hero's default attack deals 40 damage at AttackRange 6 within
						// MaxFireAngle 50, with a CastCost holding 1 only in the fourth
						// GameResources slot. It is the only spell here that sets
						// CooldownFromSkill, naming SkillKind.ShotPerMinute next to its lfloat 0.2
						// CooldownDelay. RequiredTouchPhase uses Unity's TouchPhase.Stationary,
						// the phase of a finger held on the screen without moving. The second
						// spell, SteamReload, is Automatic, targets OnFriend with MaxFireAngle 360
						// and AttackRange 999, and has an lfloat CooldownDelay of 3. Both spells
						// give IncludeCategory an empty list.
						SpellKind = SpellKind.SteamShot,
						Race = Race.Human,
						SpellRange = SpellRange.Ranged,
						ShowInUI = true,
						CanCancelCast = true,
						CanWalkAndCast = true,
						RequiredTouchPhase = TouchPhase.Stationary,
						DefaultAttack = true,
						MaxFireAngle = 50,
						DamageEffects = DamageEffect.AnyBulletDamage,
						CastCost = new GameResources( 0, 0, 0, 1 ),
						ResearchCost = new GameResources( 0, 0, 0, 0 ),
						Reqs = new Requirements(),
						AttackRange = 6,
						AttackDamage = 40,
						CooldownDelay = new lfloat( 0.2f ),
						CooldownFromSkill = SkillKind.ShotPerMinute,
						GlobalCooldown = 0,
						IncludeCategory = new List<UnitCategory>()
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.SteamReload,
						Race = Race.Human,

						CanCancelCast = true,
						CanWalkAndCast = true,

						Kind = SpellTarget.OnFriend,
						Automatic = true,
						
						MaxFireAngle = 360,
						CastCost = new GameResources( 0, 0, 0, 0 ),
						CastTime = new lfloat( 0.1f ),

						ResearchCost = new GameResources( 0, 0, 0, 0 ),
						Reqs = new Requirements(),
						AttackRange = 999,
						CooldownDelay = new lfloat( 3 ),
						IncludeCategory = new List<UnitCategory>()
					}
				}
			},
			new MonsterConfig() 
			{
				MonsterKind = MonsterKind.RevoGirl,
				BuildCooldown = 5,
				BuyCost = new GameResources( 60, 0, 0, 0 ),
				ResearchCost = new GameResources( 60, 0, 0, 0 ),
				InitialPollSize = 8,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 250,
					Armor = 0, //% 0..90
					Speed = 2,
					Race = Race.Human,					
					Category = UnitCategory.Ground | UnitCategory.Biological,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = 2f,
					MaxZ = 2.5f,
					HalfWidth = 0.175f,
					HealthBarOffset = new Vector3(0, 2.1f, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// RevoGirl's attack starts from SpellsSetup.DefaultRangedAttack, a type
						// accepted where a SpellConfig is expected, so only the fields set here
						// differ from what that type's construction gives. It lists Flying and
						// Ground at AttackRange 7, inside the unit's AggroRangeFront and
						// VisionRange of 10. Counting the cooldown alone, 70 damage per 1.8 is
						// about 38.9 per cooldown unit. RevoGirlSmall and SawMachineCrystal repeat
						// these numbers with CastTime 0.2 instead of 0.1.
						SpellKind = SpellKind.DefaultRangedAttack,
						AttackDamage = 70,
						AttackRange = 7,
						CooldownDelay = 1.8f,
						CastTime = 0.1f,
						GlobalCooldown = 0.6f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Flying,
							UnitCategory.Ground
						}
					},
				}
			},
			new MonsterConfig() 
			{
				MonsterKind = MonsterKind.Hammer,
				BuildCooldown = 5,
				BuyCost = new GameResources( 80, 0, 0, 0 ),
				ResearchCost = new GameResources( 80, 0, 0, 0 ),
				InitialPollSize = 8,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 600,
					Armor = 10, //% 0..90
					Speed = 2.5f,
					Race = Race.Human,					
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Armored,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = 0.5f,
					MaxZ = 1.5f,
					HalfWidth = 0.225f,
					HealthBarOffset = new Vector3(0, 1, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// Hammer's melee attack is a plain SpellConfig, so every value it needs is
						// spelled out here rather than taken from a SpellsSetup type. It sits in
						// cooldown group Hand2, reaches AttackRange 0.5 within MaxFireAngle 90,
						// and carries PunchSpeed 13 with PunchOffset (0, -2, -1). HammerBoss
						// repeats this block field for field except AttackDamage, which is 200
						// there against 100 here, so balance changes to one do not reach the
						// other.
						SpellKind = SpellKind.DefaultMeleeAttack,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 90,
						DamageEffects = DamageEffect.AnyBulletDamage,
						ColldownGroup = SpellCooldownGroup.Hand2,
						ResearchCost = new GameResources( 0, 0, 0, 0 ),
						AttackDamage = 100,
						CooldownDelay = 1.5f,
						AttackRange = 0.5f,
						CastTime = 0.5f,
						PunchSpeed = 13,
						PunchOffset = new Vector3( 0, -2, -1 ),
						GlobalCooldown = 0.8f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
				}
			},
			new MonsterConfig() 
			{
				MonsterKind = MonsterKind.SteamoCopter,
				BuildCooldown = 15,
				BuyCost = new GameResources( 175, 100, 0, 0 ),
				ResearchCost = new GameResources( 175, 100, 0, 0 ),
				InitialPollSize = 4,
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.RevoGirl, 1), new MonsterRequirement(MonsterKind.Hammer, 1) },
				UnitConfig = new UnitConfig()
				{
					MaxHP = 750,
					Armor = 10, //% 0..90
					Speed = 6,
					Race = Race.Human,					
					Category = UnitCategory.Flying | UnitCategory.Mechanical | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					MinZ = -1,
					MaxZ = -1,
					HalfWidth = 1.4f,
					HealthBarOffset = new Vector3(0, -0.4f, 0),
					PositionOffset = new Vector3(0, 3, 0),
					AlignHorizontally = true,
					AggroTime = 0.2f,
					AggroMemory = 4,
					AggroRangeFront = 12,
					AggroRangeBack = 8,
					VisionRange = 15,
					MaxAmmo = 1
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// CopterShot lists only Flying in IncludeCategory, while the second spell,
						// DropTheBomb, lists only Ground. DropTheBomb has CastTime and
						// CooldownDelay 0 and AttackDamage 0, with SplashAttackDamage 500 over
						// radius 4 for at most 5 monsters; its AmmoCount 1 matches
						// UnitConfig.MaxAmmo 1. The AirCrash death spell adds a 100 splash over
						// radius 2, also Ground only. SteamoCopterBoss copies the whole entry with
						// doubled shot damage, a 1000 bomb splash and a Hero entry in the bomb's
						// DamageKoef.
						SpellKind = SpellKind.CopterShot,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 180,
						DamageEffects = DamageEffect.AnyDamage,
						ResearchCost = new GameResources( 0, 0, 0, 0 ),
						AttackDamage = 100,
						CooldownDelay = 1.5f,
						AttackRange = 8,
						CastTime = 0.5f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Flying
						}
					},
					new SpellConfig() //Drop The Bomb!
					{
						DisableAggro = true,
						SpellKind = SpellKind.DropTheBomb,
						SpellRange = SpellRange.Ranged,
						RangeKind = RangeKind.Center,
						ShowInUI = true,
						MaxFireAngle = 180,
						DamageEffects = DamageEffect.AnyDamage,
						UsePrediction = true,
						CastTime = 0,
						CooldownDelay = 0,
						AttackRange = 1.5f,
						AttackRange2 = 1.5f,
						SplashAttackRadius = 4,
						AttackDamage = 0,
						SplashAttackDamage = 500,
						SplashMaxMonsterCount = 5,
						PunchSpeed = 16,
						PunchOffset = new Vector3( 0, -1, 0 ),
						GlobalCooldown = 0.5f,
						AmmoCount = 1,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					}
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.AirCrash,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 0,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig() 
			{
				MonsterKind = MonsterKind.SawMachine,
				InitialPollSize = 4,
				BuildCooldown = 15,
				BuyCost = new GameResources( 150, 50, 0, 0 ),
				ResearchCost = new GameResources( 150, 50, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.RevoGirl, 1), new MonsterRequirement(MonsterKind.Hammer, 1) },
				UnitConfig = new UnitConfig()
				{
					MaxHP = 1500,
					Armor = 20, //% 0..90
					Speed = 3,
					Race = Race.Human,					
					Category = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					HalfWidth = 1.5f,
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 4,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultMeleeAttack()
					{
						// SawMachine's melee attack is built from SpellsSetup.DefaultMeleeAttack
						// with 200 damage and a DamageKoef entry pairing UnitCategory.Wooden with
						// 2. Only Ent, EntSmall and EntBoss carry the Wooden flag in this table.
						// CooldownDelay and CastTime are both 1 and AttackRange is 0. Every
						// Destruction death spell in the table has CastTime 2. This one also sets
						// splash 100 over radius 2, which SawMachineBoss and SawMachineCrystal
						// leave out.
						SpellKind = SpellKind.DefaultMeleeAttack,
						AttackDamage = 200,
						DamageKoef = new DamageBonus
						{
							{ UnitCategory.Wooden, 2 }
						},
						CooldownDelay = 1,
						CastTime = 1,
						GlobalCooldown = 0,
						AttackRange = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.Destruction,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 2,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Cannon,
				BuildCooldown = 25,
				BuyCost = new GameResources( 300, 175, 0, 0 ),
				ResearchCost = new GameResources( 300, 175, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.SawMachine, 1), new MonsterRequirement(MonsterKind.SteamoCopter, 1) },
				UnitConfig = new UnitConfig()
				{
					MaxHP = 1000,
					Armor = 30, //% 0..90
					Speed = 2.5f,
					Race = Race.Human,					
					Category = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Massive | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					MinZ = -1.5f,
					MaxZ = -1.6f,
					HalfWidth = 1.5f,
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AlignHorizontally = true,
					AggroTime = 0.2f,
					AggroMemory = 4,
					AggroRangeFront = 15,
					AggroRangeBack = 4,
					VisionRange = 20
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// Cannon has three spells. CannonSiege is the DefaultAttack yet sets no
						// damage, only AttackRange 15, MinAttackRange 4, Special1 7 and a 2-long
						// cast and cooldown. CannonUnsiege targets OnFriend with MaxFireAngle 360
						// and AttackRange2 4. Only CannonShot carries damage: splash 750 over
						// radius 5 for up to 5 monsters, at AttackRange 16, one more than the
						// siege spell's 15, with the same MinAttackRange 4. It uses cooldown group
						// Barrel, which TankShot also uses. All three spells set DisableAggro.
						SpellKind = SpellKind.CannonSiege,
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						DefaultAttack = true,
						DisableAggro = true,
						MaxFireAngle = 180,
						CastTime = 2,
						CooldownDelay = 2,
						AttackRange = 15,
						MinAttackRange = 4,
						GlobalCooldown = 1,
						Special1 = 7,
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.CannonUnsiege,
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground,
							UnitCategory.Flying
						},
						DisableAggro = true,
						MaxFireAngle = 360,
						CastTime = 2,
						CooldownDelay = 2,
						AttackRange = 15,
						AttackRange2 = 4,
						GlobalCooldown = 1,
						Kind = SpellTarget.OnFriend
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.CannonShot,
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						ColldownGroup = SpellCooldownGroup.Barrel,
						MaxFireAngle = 90,
						DisableAggro = true,
						CastTime = 0.8f,
						CooldownDelay = 3,
						AttackRange = 16,
						MinAttackRange = 4,
						SplashAttackDamage = 750,
						SplashAttackRadius = 5,
						SplashMaxMonsterCount = 5,
						PunchSpeed = 13,
						PunchOffset = new Vector3( 0, -3, 0 ),
						GlobalCooldown = 1,
					},
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.Destruction,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 2,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.SteamTank,
				BuildCooldown = 25,
				BuyCost = new GameResources( 250, 200, 0, 0 ),
				ResearchCost = new GameResources( 250, 200, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.SawMachine, 1), new MonsterRequirement(MonsterKind.SteamoCopter, 1) },
				UnitConfig = new UnitConfig()
				{
					MaxHP = 2500,
					Armor = 40, //% 0..90
					Speed = 2.5f,
					Race = Race.Human,					
					Category = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Massive | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					MinZ = -1,
					MaxZ = -1,
					HalfWidth = 1,
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeBack = 4,
					AggroRangeFront = 10,
					VisionRange = 10,
					MaxEnergy = 100,
					InitialEnergy = 10,
					EnergyRegenSpeed = 3
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// TankShot is not flagged DefaultAttack; the EmptySpell below is, with
						// zero damage, AttackRange 7 equal to TankShot's, and CooldownDelay
						// 9999999, far above the next largest delay in this table, which is 10.
						// TankShot's MaxFireAngle 15 is the narrowest used here. WaveOfSteam lists
						// 20 Energy as CastCost through a ResourceType-keyed initializer and
						// splashes 1000, with MinSplashDamage 500, over radius 4 in cooldown group
						// Steam. The unit starts at InitialEnergy 10, half that figure, with
						// EnergyRegenSpeed 3 and MaxEnergy 100.
						SpellKind = SpellKind.TankShot,
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						ColldownGroup = SpellCooldownGroup.Barrel,
						DamageEffects = DamageEffect.AnyDamage,
						MaxFireAngle = 15,
						CastTime = 0.5f,
						CooldownDelay = 2.5f,
						AttackRange = 7,
						MinAttackRange = 2,
						SplashAttackDamage = 400,
						SplashAttackRadius = 3,
						SplashMaxMonsterCount = 5,
						PunchSpeed = 13,
						PunchOffset = new Vector3( 0, -3, 0 ),
						GlobalCooldown = 0.5f,
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.WaveOfSteam,
						CastCost = new GameResources()
						{
							{ ResourceType.Energy, 20 },
						},
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						ColldownGroup = SpellCooldownGroup.Steam,
						MaxFireAngle = 360,
						Duration = 0.5f,
						CastTime = 0.3f,
						CooldownDelay = 2f,
						AttackRange = 3,
						AttackDamage = 0,
						SplashAttackRadius = 4,
						SplashAttackDamage = 1000,
						MinSplashDamage = 500,
						GlobalCooldown = 0.5f,
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.EmptySpell,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 180,
						CastTime = 0,
						CooldownDelay = 9999999,
						AttackRange = 7,
						SplashAttackRadius = 0,
						AttackDamage = 0,
						SplashAttackDamage = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
					}
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.Destruction,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 2,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Airship,
				BuildCooldown = 35,
				BuyCost = new GameResources( 400, 400, 0, 0 ),
				ResearchCost = new GameResources( 400, 400, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.Cannon, 1), new MonsterRequirement(MonsterKind.SteamTank, 1) },
				UnitConfig = new UnitConfig()
				{					
					MaxHP = 5000,
					Armor = 15, //% 0..90
					Mass = 1000,
					Race = Race.Human,					
					Category = UnitCategory.Flying | UnitCategory.Mechanical | UnitCategory.Massive | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					MinZ = -1.5f,
					MaxZ = -1.5f,
					HalfWidth = 2f,
					HealthBarOffset = new Vector3(0, 1.5f, 0),
					PositionOffset = new Vector3(0, 3, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeBack = 8,
					AggroRangeFront = 8,
					VisionRange = 20,
					MaxEnergy = 100,
					InitialEnergy = 25,
					EnergyRegenSpeed = 4
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// AirShipShot is the only spell here whose IncludeCategory lists Building,
						// alongside Flying and without Ground. It deals 200 on a 6-long cooldown
						// within MaxFireAngle 45. Explore sets only SpellKind, a CooldownDelay of
						// 10, CastTime 0.1 and AttackRange 0, leaving every other field to
						// SpellConfig's constructor. The AirCrash death spell splashes 1000 over
						// radius 4, ten times the 100 used by SteamoCopter's and Eagle's. Unlike
						// the other Human units, the Airship's UnitConfig sets Mass 1000 but no
						// Speed.
						SpellKind = SpellKind.AirShipShot,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 45,
						DamageEffects = DamageEffect.AnyDamage,
						AttackDamage = 200,
						CooldownDelay = 6,
						AttackRange = 9,
						CastTime = 0.3f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Flying,
							UnitCategory.Building
						},
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.Explore,
						CooldownDelay = 10,
						CastTime = 0.1f,
						AttackRange = 0
					}
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.AirCrash,
					AttackDamage = 0,
					SplashAttackDamage = 1000,
					SplashAttackRadius = 4,
					CastTime = 0,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},

			new MonsterConfig()
			{
				MonsterKind = MonsterKind.SteamHeroEnemy,
				InitialPollSize = 1,
				MaxLevel = 85,
				BuildCooldown = 5,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					RotationSpeed = 10f,
					Speed = 3,
					VisionRange = 14,
					Race = Race.Human,
					Mass = 300,
					MaxHP = 1000,
					AutoHealSpeed = 30,
					AutoHealDelay = 2, //sec
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Armored | UnitCategory.Hero,
					Armor = 20,
					PunchResistance = 99999,
					HalfWidth = 0.25f,
					AggroRangeFront = 15,
					AggroRangeBack = 15
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// SteamHeroEnemy's spell sets only AttackDamage 40 and AttackRange 6, the
						// same figures as SteamShot. SpellKind, cooldowns, cast time and target
						// categories therefore all come from SpellsSetup.DefaultRangedAttack.
						// AlienHero's entry repeats this exact spell. The unit lacks SteamHero's
						// Mechanical flag, DamageEffects, MinZ/MaxZ, health-bar settings, energy
						// fields and ShowBullets.
						AttackDamage = 40,
						AttackRange = 6
					}
				}
			},

			// nature
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Elf,
				MaxLevel = 85,
				BuildCooldown = 5,
				InitialPollSize = 1,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					RotationSpeed = 13f,
					Speed = 4.75f,
					VisionRange = 14,

					MinZ = 1.5f,
					MaxZ = 1.5f,
					Race = Race.Nature,
					Mass = 300,
					MaxHP = 1000,
					AutoHealSpeed = new lfloat( 30, 1, 0 ),
					AutoHealDelay = 2, //sec
					HealthBarOffset = new Vector3(0, 2.3f, 0),
					HealthBarSizeScale = 1.25f,
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Armored | UnitCategory.Hero,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					Armor = 20,
					PunchResistance = 99999,
					HalfWidth = 0.25f,
					AggroRangeFront = 15,
					AggroRangeBack = 15,
					MaxEnergy = 150,
					InitialEnergy = 20,
					EnergyRegenSpeed = 10,
					EnergyRegenDelay = 0.25f,
					EnergyMult = 1,
					EnergyMaxMult = 2.5f,
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Scorpion,
				BuildCooldown = 5,
				BuyCost = new GameResources( 50, 0, 0, 0 ),
				ResearchCost = new GameResources( 50, 0, 0, 0 ),
				InitialPollSize = 8,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 450,
					AutoHealSpeed = 13.5f,
					AutoHealDelay = 2, //sec
					Armor = 0, //% 0..90
					Speed = 2.5f,
					Race = Race.Nature,					
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Light,

					DamageEffects = DamageEffect.StealUnitEffect | DamageEffect.PoisonBlood,
					MinZ = 0.5f,
					MaxZ = 1,
					HalfWidth = 0.475f * 4,
					HealthBarOffset = new Vector3(0, 0, -1.5f),
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 2,
					AggroRangeFront = 10,
					AggroRangeBack = 5,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// Scorpion's poison uses the same SpellKind as GiantAnt and GiantAntSmall
						// but differs from GiantAnt's in three ways: SpellRange Melee with
						// AttackRange 0, EffectDuration 4 instead of 5, and only Ground in
						// IncludeCategory. With 80 damage and CooldownDelay 2 it gives 40 per
						// cooldown unit, besides EffectPower 50 for 4. The unit's HalfWidth is
						// written as 0.475f * 4, a constant expression equal to 1.9.
						SpellKind = SpellKind.GiantAntPoison,
						SpellRange = SpellRange.Melee,
						ColldownGroup = SpellCooldownGroup.AntAttack,
						DefaultAttack = true,
						AttackDamage = 80,
						CooldownDelay = 2,
						AttackRange = 0,
						EffectDuration = 4,
						EffectPower = 50,
						CastTime = 0.5f,
						GlobalCooldown = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.ElfArcher,
				BuildCooldown = 5,
				BuyCost = new GameResources( 80, 0, 0, 0 ),
				ResearchCost = new GameResources( 80, 0, 0, 0 ),
				InitialPollSize = 8,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 700,
					AutoHealSpeed = 10.5f,
					AutoHealDelay = 2, //sec
					Armor = 10, //% 0..90
					Speed = 2,
					Race = Race.Nature,					
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Light,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = 0.5f,
					MaxZ = 1f,
					HalfWidth = 0.25f * 4,
					HealthBarOffset = new Vector3(0, 1.2f, -1.5f),
					AggroTime = 0.5f,
					AggroMemory = 2,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// ElfArcher's ArcherAttack deals 90 every 2.4, that is 37.5 per cooldown
						// unit, at AttackRange 6 against Ground and Flying. No MaxFireAngle is
						// set, so it keeps SpellConfig's default, while ElfArcherBoss sets 45. The
						// unit's HalfWidth of 0.25f * 4 equals 1.
						SpellKind = SpellKind.ArcherAttack,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						AttackDamage = 90,
						CooldownDelay = 2.4f,
						GlobalCooldown = 0.1f,
						AttackRange = 6,
						CastTime = 0.1f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground,
							UnitCategory.Flying
						}
					}
				},
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Eagle,
				InitialPollSize = 4,
				BuildCooldown = 15,
				BuyCost = new GameResources( 150, 75, 0, 0 ),
				ResearchCost = new GameResources( 150, 75, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.Scorpion, 1), new MonsterRequirement(MonsterKind.ElfArcher, 1) },
				UnitConfig = new UnitConfig()
				{
					MaxHP = 500,
					AutoHealSpeed = 15,
					AutoHealDelay = 2, //sec
					Armor = 10, //% 0..90
					Speed = 3,
					Race = Race.Nature,					
					Category = UnitCategory.Flying | UnitCategory.Biological,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = -3,
					MaxZ = -2.5f,
					HalfWidth = 1,
					HealthBarOffset = new Vector3(0, 0.8f, -1.5f),
					AggroTime = 0.5f,
					AggroMemory = 0.3f,
					AggroRangeFront = 10,
					AggroRangeBack = 10,
					VisionRange = 20,
					PositionOffset = new Vector3(0, 3, 0)
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// Eagle's ChainLightning pairs UnitCategory.Massive with 1.5 in
						// DamageKoef, which the Small and Boss eagle variants leave out; they
						// instead set AttackRange2 and EffectDuration to 0.8, which this one does
						// not. It reaches up to SplashMaxMonsterCount 5 within SplashAttackRadius
						// 4, and its IncludeCategory is an empty list. Cooldown and cast time are
						// both 1, giving 100 damage per cooldown unit. EagleSmall gives 30 (75
						// over 2.5) and EagleBoss 80 (200 over 2.5).
						SpellKind = SpellKind.ChainLightning,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 90,
						DamageEffects = DamageEffect.AnyDamage,
						AttackDamage = 100,
						DamageKoef = new DamageBonus()
						{
							{ UnitCategory.Massive, 1.5f },
						},
						AttackRange = 8,
						CooldownDelay = 1,
						CastTime = 1,
						SplashMaxMonsterCount = 5,
						Special1 = 0.8f, //explosion chance
						SplashAttackRadius = 4,
						IncludeCategory = new List<UnitCategory>()
					}
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.AirCrash,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 0,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Mastadont,
				InitialPollSize = 4,
				BuildCooldown = 15,
				BuyCost = new GameResources( 200, 50, 0, 0 ),
				ResearchCost = new GameResources( 200, 50, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.Scorpion, 1), new MonsterRequirement(MonsterKind.ElfArcher, 1) },
				UnitConfig = new UnitConfig()
				{
					MaxHP = 2000,
					AutoHealSpeed = 45,
					AutoHealDelay = 2, //sec
					Armor = 10, //% 0..90
					Speed = 3,
					Race = Race.Nature,					
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Armored,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = 0.5f,
					MaxZ = 1,
					HalfWidth = 1.5f,
					HealthBarOffset = new Vector3(0, 1.5f, -1.5f),
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 6,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// Mastadont's BearAttack deals 200, sets CanWalkAndCast and ShowInUI, and
						// has MaxFireAngle 180, a short AttackRange of .25, and PunchSpeed 13 with
						// PunchOffset (0, -2, 2). GlobalCooldown is 1 against a CooldownDelay of
						// 1.6. MastadontSmall's BearAttack keeps the offset but has PunchSpeed 1,
						// damage 100 and cooldown 0.5. MastadontBoss raises damage to 1000 with
						// PunchSpeed 20.
						SpellKind = SpellKind.BearAttack,
						SpellRange = SpellRange.Melee,
						CanWalkAndCast = true,
						ShowInUI = true,
						DefaultAttack = true,
						MaxFireAngle = 180,
						AttackDamage = 200,
						PunchOffset = new Vector3( 0, -2, 2 ),
						PunchSpeed = 13,
						AttackRange = .25f,
						CooldownDelay = 1.6f,
						GlobalCooldown = 1,
						CastTime = 0.4f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Ent,
				BuildCooldown = 25,
				BuyCost = new GameResources( 300, 150, 0, 0 ),
				ResearchCost = new GameResources( 300, 150, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.Mastadont, 1), new MonsterRequirement(MonsterKind.Eagle, 1) },
				UnitConfig = new UnitConfig()
				{
					MaxHP = 4000,
					AutoHealSpeed = 105,
					AutoHealDelay = 2, //sec
					Armor = 20, //% 0..90
					Speed = 1.5f,
					Race = Race.Nature,					
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Massive | UnitCategory.Armored | UnitCategory.Wooden,

					DamageEffects = DamageEffect.StealUnitEffect | DamageEffect.WoodSparks,
					MinZ = 0.5f,
					MaxZ = 1.5f,
					HalfWidth = 1.5f,
					HealthBarOffset = new Vector3(0, 0.5f, -1.5f),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 5,
					VisionRange = 8
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// Ent's melee sets no AttackDamage at all; its damage figure is
						// SplashAttackDamage 500 over radius 1 for at most 5 monsters. Ent is one
						// of the Wooden-flagged kinds named by the saw machines' DamageKoef
						// entries. Its UnitConfig has AutoHealSpeed 105 with AutoHealDelay 2;
						// against MaxHP 4000 that is 4000 / 105, about 38 rate units for a full
						// refill.
						SpellKind = SpellKind.DefaultMeleeAttack,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						SplashAttackDamage = 500,
						SplashMaxMonsterCount = 5,
						SplashAttackRadius = 1,
						PunchOffset = new Vector3( 0, -2, 2 ),
						PunchSpeed = 13,
						AttackRange = 0,
						CooldownDelay = 2,
						CastTime = 1,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Druid,
				BuildCooldown = 25,
				BuyCost = new GameResources( 50, 150, 0, 0 ),
				ResearchCost = new GameResources( 50, 150, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.Mastadont, 1), new MonsterRequirement(MonsterKind.Eagle, 1) },
				UnitConfig = new UnitConfig()
				{
					MaxHP = 1000,
					AutoHealSpeed = 18,
					AutoHealDelay = 2, //sec
					Armor = 0, //% 0..90
					Speed = 2,
					Race = Race.Nature,					
					Category = UnitCategory.Ground | UnitCategory.Biological,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = 0.5f,
					MaxZ = 1f,
					HalfWidth = 0.175f,
					HealthBarOffset = new Vector3(0, 1, -1.5f),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeBack = 10,
					AggroRangeFront = 10,
					VisionRange = 10,
					MaxEnergy = 100,
					InitialEnergy = 25,
					EnergyRegenSpeed = 1
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// DruidHeal targets OnFriend, sets FriendlyFire and is the unit's
						// DefaultAttack. Its CastCost lists Energy explicitly with 0. It sets
						// AttackDamage 0 and carries EffectPower 300 for EffectDuration 3, with up
						// to 5 monsters within AttackRange 9 and MaxFireAngle 360. IncludeCategory
						// names only Biological, so Mechanical-only units such as SawMachine are
						// not among its listed categories.
						SpellKind = SpellKind.DruidHeal,
						SpellRange = SpellRange.Ranged,
						Kind = SpellTarget.OnFriend,
						
						DefaultAttack = true,
						MaxFireAngle = 360,
						FriendlyFire = true,
						CastCost = new GameResources()
						{
							{ ResourceType.Energy, 0 },
						},
						AttackDamage = 0,
						EffectPower = 300,
						EffectDuration = 3,
						CooldownDelay = 2,
						CastTime = 1,
						GlobalCooldown = 1,
						AttackRange = 9,
						SplashMaxMonsterCount = 5,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Biological
						}
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Dragon,
				BuildCooldown = 35,
				BuyCost = new GameResources( 500, 400, 0, 0 ),
				ResearchCost = new GameResources( 500, 400, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.Druid, 1), new MonsterRequirement(MonsterKind.Ent, 1) },
				UnitConfig = new UnitConfig()
				{
					MaxHP = 4000,
					AutoHealSpeed = 150f,
					AutoHealDelay = 2, //sec
					Armor = 10, //% 0..90
					Speed = 2.5f,
					Race = Race.Nature,					
					Category = UnitCategory.Flying | UnitCategory.Biological | UnitCategory.Massive,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = -4.5f,
					MaxZ = -4,
					HalfWidth = 2.5f,
					HealthBarOffset = new Vector3(0, -.4f, -1.5f),
					PositionOffset = new Vector3(0, 4, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeBack = 4,
					AggroRangeFront = 10,
					VisionRange = 20
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// FireWindAir is the only spell using DamageEffect.Fire. It combines
						// direct AttackDamage 200 with EffectPower 200 for EffectDuration 3, a
						// Duration of .5, SplashAttackRadius 10 capped at 3 monsters, and
						// DisablePrediction. It sits in cooldown group MagicSpell with
						// GlobalCooldown 0. The Dragon's AirCrash death spell has zero splash but
						// CastTime 10, the longest death-spell cast time in the table.
						SpellKind = SpellKind.FireWindAir,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 60,
						DamageEffects = DamageEffect.Fire,
						ColldownGroup = SpellCooldownGroup.MagicSpell,
						AttackDamage = 200,
						EffectPower = 200,
						EffectDuration = 3,
						Duration = .5f,
						AttackRange = 8,
						CastTime = 0.5f,
						CooldownDelay = 2.5f,
						GlobalCooldown = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Flying,
							UnitCategory.Ground
						},
						SplashAttackRadius = 10,
						SplashMaxMonsterCount = 3,
						DisablePrediction = true,						
					},
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.AirCrash,
					AttackDamage = 0,
					SplashAttackDamage = 0,
					SplashAttackRadius = 0,
					CastTime = 10,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.GiantAnt,
				BuildCooldown = 5,
				BuyCost = new GameResources( 50, 0, 0, 0 ),
				ResearchCost = new GameResources( 50, 0, 0, 0 ),
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 10,

					MaxHP = 450,
					AutoHealSpeed = 13.5f,
					AutoHealDelay = 2, //sec
					Armor = 0, //% 0..90
					Mass = 200,
					PunchResistance = 0, //0 - нельзя заморозить/развернуть
					RotationSpeed = 6,
					Speed = 2,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Biological,

					DamageEffects = DamageEffect.StealUnitEffect | DamageEffect.PoisonBlood,
					MinZ = 2f,
					MaxZ = 2.5f,
					HalfWidth = .25f * 5,
					HealthBarOffset = new Vector3(0, 1.5f, 0),
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 2,
					AggroRangeFront = 10,
					AggroRangeBack = 5,
					VisionRange = 7
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// GiantAnt has three spells flagged DefaultAttack. The poison spell's
						// IncludeCategory holds one element, Ground | Biological combined into a
						// single flags value. The melee spell lists Ground and excludes
						// Biological, so the two are keyed to opposite sides of the Biological
						// flag. The poison is Ranged with AttackRange 1 and EffectDuration 5. The
						// third, EmptySpell, has zero damage, MinDamage -0.01f and CooldownDelay
						// 9999999. The first two share cooldown group AntAttack; EmptySpell sets
						// no group.
						SpellKind = SpellKind.GiantAntPoison,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 90,
						AttackDamage = 80,
						CooldownDelay = 2,
						AttackRange = 1,
						EffectDuration = 5,
						EffectPower = 50,
						CastTime = 0.5f,
						GlobalCooldown = 0,
						ColldownGroup = SpellCooldownGroup.AntAttack,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground | UnitCategory.Biological
						},
						DisablePrediction = true
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.DefaultMeleeAttack,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 90,
						AttackDamage = 80,
						CooldownDelay = 2,
						AttackRange = .2f,
						EffectDuration = 5,
						EffectPower = 50,
						CastTime = 0.5f,
						GlobalCooldown = 0,
						ColldownGroup = SpellCooldownGroup.AntAttack,
						ExcludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Biological
						},
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground,
						}
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.EmptySpell,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 180,
						CastTime = 0.5f,
						CooldownDelay = 9999999,
						AttackRange = .2f,
						SplashAttackRadius = 0,
						AttackDamage = 0,
						MinDamage = -0.01f,
						SplashAttackDamage = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						DisablePrediction = true
					}					
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.GiantAntSmall,
				BuildCooldown = 5,
				BuyCost = new GameResources( 50, 0, 0, 0 ),
				ResearchCost = new GameResources( 50, 0, 0, 0 ),
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 10,

					MaxHP = 200,
					Armor = 0, //% 0..90
					Mass = 200,
					PunchResistance = 0, //0 - нельзя заморозить/развернуть
					RotationSpeed = 15,
					Speed = 2,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Biological,

					DamageEffects = DamageEffect.StealUnitEffect | DamageEffect.PoisonBlood,
					MinZ = 2.7f,
					MaxZ = 2.8f,
					HalfWidth = 0.75f,
					HealthBarOffset = new Vector3(0, 1.5f, 0),
					HealthBarSizeScale = 0.75f,
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 2,
					AggroRangeFront = 10,
					AggroRangeBack = 5,
					VisionRange = 7
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// GiantAntSmall has only the poison spell: Ranged, 40 damage, AttackRange
						// .2 and CastTime 0.1. Its IncludeCategory holds a plain Ground entry
						// rather than the combined flags value GiantAnt uses. Its UnitConfig sets
						// no AutoHealSpeed or AutoHealDelay, unlike GiantAnt's 13.5 and 2.
						SpellKind = SpellKind.GiantAntPoison,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 90,
						AttackDamage = 40,
						CooldownDelay = 2,
						AttackRange = .2f,
						EffectDuration = 5,
						EffectPower = 50,
						CastTime = 0.1f,
						GlobalCooldown = 0,
						ColldownGroup = SpellCooldownGroup.AntAttack,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					}					
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.ScorpionSmall,
				BuildCooldown = 5,
				BuyCost = new GameResources( 50, 0, 0, 0 ),
				ResearchCost = new GameResources( 50, 0, 0, 0 ),
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 10,

					MaxHP = 200,
					AutoHealSpeed = 13.5f,
					AutoHealDelay = 2, //sec
					Armor = 0, //% 0..90
					Mass = 200,
					PunchResistance = 0, //0 - нельзя заморозить/развернуть
					RotationSpeed = 6,
					Speed = 2,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Biological,

					DamageEffects = DamageEffect.StealUnitEffect | DamageEffect.PoisonBlood,
					MinZ = 2.7f,
					MaxZ = 2.8f,
					HalfWidth = 0.9f,
					HealthBarOffset = new Vector3(0, 1.5f, 0),
					HealthBarSizeScale = 0.75f,
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 2,
					AggroRangeFront = 10,
					AggroRangeBack = 5,
					VisionRange = 7
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// ScorpionSmall mirrors GiantAnt's three-spell layout, all flagged
						// DefaultAttack, but its poison is Melee at AttackRange 0 with 40 damage.
						// The melee spell again excludes Biological. The EmptySpell is Ranged with
						// AttackRange 0, no MinDamage and no DisablePrediction.
						SpellKind = SpellKind.GiantAntPoison,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 90,
						AttackDamage = 40,
						CooldownDelay = 2,
						AttackRange = 0,
						EffectDuration = 5,
						EffectPower = 50,
						CastTime = 0.5f,
						GlobalCooldown = 0,
						ColldownGroup = SpellCooldownGroup.AntAttack,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground | UnitCategory.Biological
						}
					},					
					new SpellConfig()
					{
						SpellKind = SpellKind.DefaultMeleeAttack,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 90,
						AttackDamage = 40,
						CooldownDelay = 2,
						AttackRange = .2f,
						EffectDuration = 5,
						EffectPower = 50,
						CastTime = 0.5f,
						GlobalCooldown = 0,
						ColldownGroup = SpellCooldownGroup.AntAttack,
						ExcludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Biological
						},
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground,
						}
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.EmptySpell,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 180,
						CastTime = 0.5f,
						CooldownDelay = 9999999,
						AttackRange = 0,
						AttackDamage = 0,
						SplashAttackDamage = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					}					
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.ScorpionBoss,
				BuildCooldown = 5,
				BuyCost = new GameResources( 50, 0, 0, 0 ),
				ResearchCost = new GameResources( 50, 0, 0, 0 ),
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 10,

					MaxHP = 4500,
					AutoHealSpeed = 13.5f,
					AutoHealDelay = 2, //sec
					Armor = 0, //% 0..90
					Mass = 2000,
					PunchResistance = 0, //0 - нельзя заморозить/развернуть
					RotationSpeed = 10,
					Speed = 3,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Biological,

					DamageEffects = DamageEffect.StealUnitEffect | DamageEffect.PoisonBlood,
					MinZ = -1f,
					MaxZ = -1f,
					HalfWidth = 2.75f,
					HealthBarOffset = new Vector3(0, 1.5f, 0),
					HealthBarSizeScale = 1.25f,
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 2,
					AggroRangeFront = 10,
					AggroRangeBack = 5,
					VisionRange = 7
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// ScorpionBoss deals 800 from both its poison and its melee spell, but
						// only the poison pairs UnitCategory.Hero with 0.5 in DamageKoef. The
						// Hero-flagged kinds in this table are SteamHero, SteamHeroEnemy, Elf,
						// AlienHero and Atara. Its EmptySpell is Melee, unlike the Ranged
						// EmptySpell of GiantAnt and ScorpionSmall. The unit has Armor 0, Mass
						// 2000 and MaxHP 4500.
						SpellKind = SpellKind.GiantAntPoison,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 90,
						AttackDamage = 800,
						DamageKoef = new DamageBonus()
						{
							{ UnitCategory.Hero, 0.5f }
						},
						CooldownDelay = 2,
						AttackRange = 0,
						EffectDuration = 5,
						EffectPower = 50,
						CastTime = 0.5f,
						GlobalCooldown = 0,
						ColldownGroup = SpellCooldownGroup.AntAttack,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground | UnitCategory.Biological
						}
					},					
					new SpellConfig()
					{
						SpellKind = SpellKind.DefaultMeleeAttack,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 90,
						AttackDamage = 800,
						CooldownDelay = 2,
						AttackRange = .2f,
						EffectDuration = 5,
						EffectPower = 50,
						CastTime = 0.5f,
						GlobalCooldown = 0,
						ColldownGroup = SpellCooldownGroup.AntAttack,
						ExcludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Biological
						},
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground,
						}
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.EmptySpell,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 180,
						CastTime = 0.5f,
						CooldownDelay = 9999999,
						AttackRange = 0,
						AttackDamage = 0,
						SplashAttackDamage = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					}					
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.MastadontSmall,
				BuyCost = new GameResources(),
				ResearchCost = new GameResources(),
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 20,

					MaxHP = 750,
					Armor = 10, //% 0..90
					Mass = 500,
					PunchResistance = 1, //0 - нельзя заморозить/развернуть
					RotationSpeed = 10,
					Speed = 2,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Armored,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					HalfWidth = 0.65f,
					HealthBarOffset = new Vector3(0, 1.5f, 0),
					HealthBarSizeScale = 0.75f,
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 6,
					VisionRange = 8
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// Charge carries the only non-zero spell-level ResearchCost in the table,
						// (20, 120, 0, 0). MastadontSmall's own BuyCost and ResearchCost are empty
						// GameResources, and the entry sets no BuildCooldown or InitialPollSize.
						// Charge has CastTime 0, CanWalkAndCast, MaxFireAngle 360, AttackRange 5,
						// Duration 4, EffectPower 2.5 and a 10-long cooldown. Unlike the
						// BearAttack after it, it is not flagged DefaultAttack.
						SpellKind = SpellKind.Charge,
						SpellRange = SpellRange.Melee,
						ShowInUI = true,
						CanWalkAndCast = true,
						MaxFireAngle = 360,
						ResearchCost = new GameResources( 20, 120, 0, 0 ),
						AttackRange = 5,
						CooldownDelay = 10,
						EffectPower = 2.5f,
						CastTime = 0,
						Duration = 4,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.BearAttack,
						SpellRange = SpellRange.Melee,
						CanWalkAndCast = true,
						ShowInUI = true,
						DefaultAttack = true,
						MaxFireAngle = 180,
						AttackDamage = 100,
						PunchOffset = new Vector3( 0, -2, 2 ),
						PunchSpeed = 1,
						AttackRange = 0,
						CooldownDelay = .5f,
						CastTime = 0.5f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.MastadontBoss,
				BuildCooldown = 15,
				BuyCost = new GameResources( 1000, 250, 0, 0 ),
				ResearchCost = new GameResources( 1000, 250, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.GiantAnt, 1), new MonsterRequirement(MonsterKind.ElfArcher, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 20,

					MaxHP = 10000,
					AutoHealSpeed = 45,
					AutoHealDelay = 2, //sec
					Armor = 50, //% 0..90
					Mass = 2500,
					PunchResistance = 1, //0 - нельзя заморозить/развернуть
					RotationSpeed = 10,
					Speed = 2,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Flying | UnitCategory.Biological | UnitCategory.Massive | UnitCategory.Armored,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = -1.5f,
					MaxZ = -1.5f,
					HalfWidth = 2.5f,
					HealthBarOffset = new Vector3(0, 1.5f, 0),
					HealthBarSizeScale = 1.5f,
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 6,
					VisionRange = 8
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// MastadontBoss's Charge matches MastadontSmall's except for EffectPower 2
						// instead of 2.5 and no ResearchCost. Its BearAttack deals 1000, with
						// PunchSpeed 20 and a Hero entry of 0.5 in DamageKoef. The unit's Category
						// holds both Ground and Flying, as EntBoss's does, and its Reqs name
						// GiantAnt and ElfArcher.
						SpellKind = SpellKind.Charge,
						SpellRange = SpellRange.Melee,
						ShowInUI = true,
						CanWalkAndCast = true,
						MaxFireAngle = 360,
						AttackRange = 5,
						CooldownDelay = 10,
						EffectPower = 2f,
						CastTime = 0,
						Duration = 4,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.BearAttack,
						SpellRange = SpellRange.Melee,
						CanWalkAndCast = true,
						ShowInUI = true,
						DefaultAttack = true,
						MaxFireAngle = 180,
						AttackDamage = 1000,
						DamageKoef = new DamageBonus()
						{
							{ UnitCategory.Hero, 0.5f }
						},
						PunchOffset = new Vector3( 0, -2, 2 ),
						PunchSpeed = 20,
						AttackRange = 0.5f,
						CooldownDelay = 1.5f,
						GlobalCooldown = 0.5f,
						CastTime = 0.5f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.ElfArcherBoss,
				BuildCooldown = 5,
				BuyCost = new GameResources( 80, 0, 0, 0 ),
				ResearchCost = new GameResources( 80, 0, 0, 0 ),
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 10,

					MaxHP = 700,
					AutoHealSpeed = 10.5f,
					AutoHealDelay = 2, //sec
					Armor = 5, //% 0..90
					Mass = 250,
					PunchResistance = 0.5f, //0 - нельзя заморозить/развернуть
					RotationSpeed = 7,
					Speed = 2.5f,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Biological,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = 1,
					MaxZ = 1.5f,
					HalfWidth = 0.6f,
					HealthBarOffset = new Vector3(0, 2.1f, 0),
					HealthBarSizeScale = 1.25f,
					AggroTime = 0.5f,
					AggroMemory = 2,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// ElfArcherBoss doubles ElfArcher's damage to 180, which over the same 2.4
						// cooldown gives 75 per cooldown unit. It also extends AttackRange from 6
						// to 7 and sets MaxFireAngle 45. Unlike ElfArcher, its entry sets no
						// InitialPollSize, and its Race is Neutral.
						SpellKind = SpellKind.ArcherAttack,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 45,
						AttackDamage = 180,
						CooldownDelay = 2.4f,
						GlobalCooldown = 0.1f,
						AttackRange = 7,
						CastTime = 0.1f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground,
							UnitCategory.Flying
						}
					}
				},
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.EagleSmall,
				BuildCooldown = 15,
				BuyCost = new GameResources( 150, 75, 0, 0 ),
				ResearchCost = new GameResources( 150, 75, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.Scorpion, 1), new MonsterRequirement(MonsterKind.ElfArcher, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 20,

					MaxHP = 200,
					AutoHealSpeed = 15,
					AutoHealDelay = 2, //sec
					Armor = 0, //% 0..90
					Mass = 500,
					PunchResistance = 0.5f, //0 - нельзя заморозить/развернуть
					RotationSpeed = 7,
					Speed = 3,
					Race = Race.Neutral,					
					Category = UnitCategory.Flying | UnitCategory.Biological,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					HalfWidth = 0.5f,
					HealthBarOffset = new Vector3(0, 1.6f, 0),
					HealthBarSizeScale = 0.75f,

					AggroTime = 0.5f,
					AggroMemory = 0.3f,
					AggroRangeFront = 10,
					AggroRangeBack = 10,
					VisionRange = 20,
					PositionOffset = new Vector3(0, 3, 0)
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// EagleSmall's ChainLightning deals 75 on a 2.5 cooldown, with no
						// DamageKoef and an empty IncludeCategory. Its unit, at MaxHP 200, sets no
						// MinZ or MaxZ, whereas EagleBoss sets both to -1.5.
						SpellKind = SpellKind.ChainLightning,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 90,
						DamageEffects = DamageEffect.AnyDamage,
						AttackDamage = 75,
						AttackRange = 8,
						CooldownDelay = 2.5f,
						CastTime = 1,
						AttackRange2 = 0.8f, //chain total lenght
						EffectDuration = 0.8f, //chain duration
						SplashMaxMonsterCount = 5,
						Special1 = 0.8f, //explosion chance
						SplashAttackRadius = 4,
						IncludeCategory = new List<UnitCategory>()
					}
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.AirCrash,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 0,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.EagleBoss,
				BuildCooldown = 15,
				BuyCost = new GameResources( 150, 75, 0, 0 ),
				ResearchCost = new GameResources( 150, 75, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.Scorpion, 1), new MonsterRequirement(MonsterKind.ElfArcher, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 20,

					MaxHP = 1000,
					AutoHealSpeed = 15,
					AutoHealDelay = 2, //sec
					Armor = 20, //% 0..90
					Mass = 500,
					PunchResistance = 0.5f, //0 - нельзя заморозить/развернуть
					RotationSpeed = 7,
					Speed = 3,
					Race = Race.Neutral,					
					Category = UnitCategory.Flying | UnitCategory.Biological,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = -1.5f,
					MaxZ = -1.5f,
					HalfWidth = 1.25f,
					HealthBarOffset = new Vector3(0, 1.6f, 0),
					HealthBarSizeScale = 1.25f,

					AggroTime = 0.5f,
					AggroMemory = 0.3f,
					AggroRangeFront = 10,
					AggroRangeBack = 10,
					VisionRange = 20,
					PositionOffset = new Vector3(0, 3, 0)
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// EagleBoss's spell is EagleSmall's with AttackDamage 200 instead of 75;
						// every other field matches. The unit has MaxHP 1000, Armor 20 and
						// HalfWidth 1.25, and both eagle variants share AggroMemory 0.3 with the
						// Eagle entry.
						SpellKind = SpellKind.ChainLightning,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 90,
						DamageEffects = DamageEffect.AnyDamage,
						AttackDamage = 200,
						AttackRange = 8,
						CooldownDelay = 2.5f,
						CastTime = 1,
						AttackRange2 = 0.8f, //chain total lenght
						EffectDuration = 0.8f, //chain duration
						SplashMaxMonsterCount = 5,
						Special1 = 0.8f, //explosion chance
						SplashAttackRadius = 4,
						IncludeCategory = new List<UnitCategory>()
					}
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.AirCrash,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 0,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.EntSmall,
				BuildCooldown = 25,
				BuyCost = new GameResources( 300, 150, 0, 0 ),
				ResearchCost = new GameResources( 300, 150, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.Mastadont, 1), new MonsterRequirement(MonsterKind.Eagle, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 20,

					MaxHP = 2000,
					AutoHealSpeed = 120f / 2,
					AutoHealDelay = 2, //sec
					Armor = 10, //% 0..90
					Mass = 1000,
					PunchResistance = 3, //0 - нельзя заморозить/развернуть
					RotationSpeed = 5,
					Speed = 1,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Massive | UnitCategory.Armored | UnitCategory.Wooden,

					DamageEffects = DamageEffect.StealUnitEffect | DamageEffect.WoodSparks,
					HalfWidth = 1.15f,
					HealthBarOffset = new Vector3(0, 1.5f, 0),
					HealthBarSizeScale = 0.75f,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 5,
					VisionRange = 8
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// Like Ent's, EntSmall's melee has no AttackDamage and relies on
						// SplashAttackDamage, here 250 over radius 1 for up to 5 monsters. It also
						// sets MinDamage -0.01f and MaxFireAngle 45. The unit's AutoHealSpeed is
						// written 120f / 2, a constant expression equal to 60, half of EntBoss's
						// 120.
						SpellKind = SpellKind.DefaultMeleeAttack,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 45,
						MinDamage = -0.01f,
						SplashAttackDamage = 250,
						SplashMaxMonsterCount = 5,
						SplashAttackRadius = 1,
						PunchOffset = new Vector3( 0, -2, 2 ),
						PunchSpeed = 13,
						AttackRange = 0,
						CooldownDelay = 2,
						CastTime = 0.8f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.EntBoss,
				BuildCooldown = 25,
				BuyCost = new GameResources( 300, 150, 0, 0 ),
				ResearchCost = new GameResources( 300, 150, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.Mastadont, 1), new MonsterRequirement(MonsterKind.Eagle, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 20,

					MaxHP = 20000,
					AutoHealSpeed = 120f,
					AutoHealDelay = 2, //sec
					Armor = 40, //% 0..90
					Mass = 4000,
					PunchResistance = 3, //0 - нельзя заморозить/развернуть
					RotationSpeed = 3,
					Speed = 2,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Flying | UnitCategory.Biological | UnitCategory.Massive | UnitCategory.Armored | UnitCategory.Wooden,

					DamageEffects = DamageEffect.StealUnitEffect | DamageEffect.WoodSparks,
					MinZ = -1.5f,
					MaxZ = -1.5f,
					HalfWidth = 1.6f,
					HealthBarOffset = new Vector3(0, 1.5f, 0),
					HealthBarSizeScale = 1.25f,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 5,
					VisionRange = 8
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// EntBoss's melee splashes 1000 over radius 0.5, with a Hero entry of 0.5
						// in DamageKoef, PunchSpeed 17 and AttackRange 0.5. The unit has the
						// largest Mass among the Ent variants, 4000, with MaxHP 20000 and Armor
						// 40. It carries Wooden, so the saw machines' Wooden entries name it too.
						SpellKind = SpellKind.DefaultMeleeAttack,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 45,
						SplashAttackDamage = 1000,
						DamageKoef = new DamageBonus
						{
							{ UnitCategory.Hero, 0.5f }
						},
						SplashMaxMonsterCount = 5,
						SplashAttackRadius = 0.5f,
						PunchOffset = new Vector3( 0, -2, 2 ),
						PunchSpeed = 17,
						AttackRange = 0.5f,
						CooldownDelay = 2.5f,
						CastTime = 1,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.CannonSmall,
				BuildCooldown = 25,
				BuyCost = new GameResources( 300, 175, 0, 0 ),
				ResearchCost = new GameResources( 300, 175, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.SawMachine, 1), new MonsterRequirement(MonsterKind.SteamoCopter, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 20,

					MaxHP = 1000,
					Armor = 30, //% 0..90
					Mass = 2000,
					PunchResistance = 0.5f, //0 - нельзя заморозить/развернуть
					RotationSpeed = 8,
					Speed = 2.5f,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					HalfWidth = 1.5f,					
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AlignHorizontally = true,
					AggroTime = 0.2f,
					AggroMemory = 4,
					AggroRangeFront = 15,
					AggroRangeBack = 4,
					VisionRange = 20
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// CannonSmall has only the siege and shot pair, with no CannonUnsiege
						// spell. Its siege allows MinAttackRange 2, against the shot's 4. The shot
						// sets AttackRange 15, equal to the siege range rather than one more as on
						// Cannon, with MaxFireAngle 30 and splash 300. None of its spells sets
						// DisableAggro, and the unit lacks the Massive flag.
						SpellKind = SpellKind.CannonSiege,
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						DefaultAttack = true,
						MaxFireAngle = 180,
						CastTime = 2,
						CooldownDelay = 2,
						AttackRange = 15,
						MinAttackRange = 2,
						GlobalCooldown = 1,
						Special1 = 7,
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.CannonShot,
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						ColldownGroup = SpellCooldownGroup.Barrel,
						MaxFireAngle = 30,
						CastTime = 0.8f,
						CooldownDelay = 3,
						AttackRange = 15,
						MinAttackRange = 4,
						SplashAttackDamage = 300,
						SplashAttackRadius = 5,
						SplashMaxMonsterCount = 5,
						PunchSpeed = 13,
						PunchOffset = new Vector3( 0, -3, 0 ),
						GlobalCooldown = 1,
					},
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.Destruction,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 2,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.CannonBoss,
				BuildCooldown = 25,
				BuyCost = new GameResources( 300, 175, 0, 0 ),
				ResearchCost = new GameResources( 300, 175, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.SawMachine, 1), new MonsterRequirement(MonsterKind.SteamoCopter, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 20,

					MaxHP = 1000,
					Armor = 30, //% 0..90
					Mass = 2000,
					PunchResistance = 0.5f, //0 - нельзя заморозить/развернуть
					RotationSpeed = 8,
					Speed = 2.5f,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Massive | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					MinZ = -1.8f,
					MaxZ = -1.8f,
					HalfWidth = 1.5f,
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AlignHorizontally = true,
					AggroTime = 0.2f,
					AggroMemory = 4,
					AggroRangeFront = 15,
					AggroRangeBack = 4,
					VisionRange = 20
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// CannonBoss's spells are CannonSmall's, except that the shot's splash
						// rises to 750 and gains a Hero entry of 0.5 in DamageKoef. Its UnitConfig
						// matches CannonSmall's except for the added Massive flag and MinZ/MaxZ at
						// -1.8.
						SpellKind = SpellKind.CannonSiege,
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						DefaultAttack = true,
						MaxFireAngle = 180,
						CastTime = 2,
						CooldownDelay = 2,
						AttackRange = 15,
						MinAttackRange = 2,
						GlobalCooldown = 1,
						Special1 = 7,
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.CannonShot,
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						ColldownGroup = SpellCooldownGroup.Barrel,
						MaxFireAngle = 30,
						CastTime = 0.8f,
						CooldownDelay = 3,
						AttackRange = 15,
						MinAttackRange = 4,
						SplashAttackDamage = 750,
						DamageKoef = new DamageBonus()
						{
							{ UnitCategory.Hero, 0.5f }
						},
						SplashAttackRadius = 5,
						SplashMaxMonsterCount = 5,
						PunchSpeed = 13,
						PunchOffset = new Vector3( 0, -3, 0 ),
						GlobalCooldown = 1,
					},
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.Destruction,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 2,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.SawMachineBoss,
				BuildCooldown = 15,
				BuyCost = new GameResources( 150, 50, 0, 0 ),
				ResearchCost = new GameResources( 150, 50, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.RevoGirl, 1), new MonsterRequirement(MonsterKind.Hammer, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 15,

					MaxHP = 10000,
					Armor = 20, //% 0..90
					Mass = 1000,
					PunchResistance = 15, //0 - нельзя заморозить/развернуть
					RotationSpeed = 10,
					Speed = 3,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Massive | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					HalfWidth = 1.5f,
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 4,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultMeleeAttack()
					{
						// SawMachineBoss hits for 500 with the same Wooden entry of 2 and halves
						// the cooldown and cast time to 0.5. Its Destruction death spell sets no
						// splash damage or radius, so those fields keep SpellConfig's defaults.
						// The unit has MaxHP 10000 and PunchResistance 15.
						SpellKind = SpellKind.DefaultMeleeAttack,
						AttackDamage = 500,
						DamageKoef = new DamageBonus
						{
							{ UnitCategory.Wooden, 2 }
						},
						CooldownDelay = 0.5f,
						CastTime = 0.5f,
						GlobalCooldown = 0,
						AttackRange = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.Destruction,
					AttackDamage = 0,
					CastTime = 2,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.SawMachineSmall,
				BuildCooldown = 15,
				BuyCost = new GameResources( 150, 50, 0, 0 ),
				ResearchCost = new GameResources( 150, 50, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.RevoGirl, 1), new MonsterRequirement(MonsterKind.Hammer, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 15,

					MaxHP = 1500,
					Armor = 20, //% 0..90
					Mass = 1000,
					PunchResistance = 15, //0 - нельзя заморозить/развернуть
					RotationSpeed = 5,
					Speed = 3,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					HalfWidth = 1.5f,
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 4,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultMeleeAttack()
					{
						// SawMachineSmall's attack repeats SawMachine's exactly: 200 damage,
						// Wooden paired with 2, and cooldown and cast time of 1. Like SawMachine,
						// its unit lacks the Massive flag that the Boss and Crystal variants
						// carry, and it uses RotationSpeed 5 against their 10.
						SpellKind = SpellKind.DefaultMeleeAttack,
						AttackDamage = 200,
						DamageKoef = new DamageBonus
						{
							{ UnitCategory.Wooden, 2 }
						},
						CooldownDelay = 1f,
						CastTime = 1f,
						GlobalCooldown = 0,
						AttackRange = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.Destruction,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 2,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.SawMachineCrystal,
				BuildCooldown = 15,
				BuyCost = new GameResources( 150, 50, 0, 0 ),
				ResearchCost = new GameResources( 150, 50, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.RevoGirl, 1), new MonsterRequirement(MonsterKind.Hammer, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 15,

					MaxHP = 25000,
					Armor = 20, //% 0..90
					Mass = 1000,
					PunchResistance = 15, //0 - нельзя заморозить/развернуть
					RotationSpeed = 10,
					Speed = 3,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Massive | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					HalfWidth = 1.5f,
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 4,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// SawMachineCrystal keeps the saw-machine unit but replaces the melee
						// attack with a SpellsSetup.DefaultRangedAttack carrying RevoGirl's
						// numbers: 70 damage at range 7 against Flying and Ground, with CastTime
						// 0.2. Its MaxHP of 25000 is the highest in the table.
						SpellKind = SpellKind.DefaultRangedAttack,
						AttackDamage = 70,
						AttackRange = 7,
						CooldownDelay = 1.8f,
						CastTime = 0.2f,
						GlobalCooldown = 0.6f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Flying,
							UnitCategory.Ground
						}
					},
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.Destruction,
					AttackDamage = 0,
					CastTime = 2,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.SteamTankSmall,
				BuildCooldown = 25,
				BuyCost = new GameResources( 250, 200, 0, 0 ),
				ResearchCost = new GameResources( 250, 200, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.SawMachine, 1), new MonsterRequirement(MonsterKind.SteamoCopter, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 40,

					MaxHP = 1000,
					Armor = 20, //% 0..90
					Mass = 1000,
					PunchResistance = 1.2f, //0 - нельзя заморозить/развернуть
					RotationSpeed = 5,
					Speed = 2.5f,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Massive | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					MinZ = -1,
					MaxZ = -1,
					HalfWidth = 1.25f,
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeBack = 4,
					AggroRangeFront = 10,
					VisionRange = 10,
					MaxEnergy = 100,
					InitialEnergy = 10,
					EnergyRegenSpeed = 3
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// SteamTankSmall's TankShot casts more slowly than SteamTank's (0.8
						// against 0.5) but has a shorter cooldown (2.2 against 2.5) and half the
						// splash, 200. Its WaveOfSteam is identical to SteamTank's. Its EmptySpell
						// adds MinAttackRange 2, matching TankShot's.
						SpellKind = SpellKind.TankShot,
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						ColldownGroup = SpellCooldownGroup.Barrel,
						DamageEffects = DamageEffect.AnyDamage,
						MaxFireAngle = 15,
						CastTime = 0.8f,
						CooldownDelay = 2.2f,
						AttackRange = 7,
						MinAttackRange = 2,
						SplashAttackDamage = 200,
						SplashAttackRadius = 3,
						SplashMaxMonsterCount = 5,
						PunchSpeed = 13,
						PunchOffset = new Vector3( 0, -3, 0 ),
						GlobalCooldown = 0.5f,
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.WaveOfSteam,
						CastCost = new GameResources()
						{
							{ ResourceType.Energy, 20 },
						},
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						ColldownGroup = SpellCooldownGroup.Steam,
						MaxFireAngle = 360,
						Duration = 0.5f,
						CastTime = 0.3f,
						CooldownDelay = 2f,
						AttackRange = 3,
						AttackDamage = 0,
						SplashAttackRadius = 4,
						SplashAttackDamage = 1000,
						MinSplashDamage = 500,
						GlobalCooldown = 0.5f,
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.EmptySpell,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 180,
						CastTime = 0,
						CooldownDelay = 9999999,
						AttackRange = 7,
						MinAttackRange = 2,
						SplashAttackRadius = 0,
						AttackDamage = 0,
						SplashAttackDamage = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
					}
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.Destruction,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 2,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.SteamTankBoss,
				BuildCooldown = 25,
				BuyCost = new GameResources( 250, 200, 0, 0 ),
				ResearchCost = new GameResources( 250, 200, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.SawMachine, 1), new MonsterRequirement(MonsterKind.SteamoCopter, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 20,

					MaxHP = 10000,
					Armor = 50, //% 0..90
					Mass = 10000,
					PunchResistance = 1.2f, //0 - нельзя заморозить/развернуть
					RotationSpeed = 5,
					Speed = 2.5f,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Massive | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					MinZ = -1,
					MaxZ = -1,
					HalfWidth = 1.25f,
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AlignHorizontally = true,
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeBack = 4,
					AggroRangeFront = 10,
					VisionRange = 10,
					MaxEnergy = 100,
					InitialEnergy = 10,
					EnergyRegenSpeed = 3
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// SteamTankBoss's TankShot splashes 500, and its WaveOfSteam is the only
						// one with a DamageKoef, pairing Hero with 0.5. Otherwise the spells match
						// SteamTankSmall's, while the unit raises MaxHP to 10000, Armor to 50 and
						// Mass to 10000.
						SpellKind = SpellKind.TankShot,
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						ColldownGroup = SpellCooldownGroup.Barrel,
						DamageEffects = DamageEffect.AnyDamage,
						MaxFireAngle = 15,
						CastTime = 0.8f,
						CooldownDelay = 2.2f,
						AttackRange = 7,
						MinAttackRange = 2,
						SplashAttackDamage = 500,
						SplashAttackRadius = 3,
						SplashMaxMonsterCount = 5,
						PunchSpeed = 13,
						PunchOffset = new Vector3( 0, -3, 0 ),
						GlobalCooldown = 0.5f,
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.WaveOfSteam,
						CastCost = new GameResources()
						{
							{ ResourceType.Energy, 20 },
						},
						SpellRange = SpellRange.Ranged,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
						ColldownGroup = SpellCooldownGroup.Steam,
						MaxFireAngle = 360,
						Duration = 0.5f,
						CastTime = 0.3f,
						CooldownDelay = 2f,
						AttackRange = 3,
						AttackDamage = 0,
						SplashAttackRadius = 4,
						SplashAttackDamage = 1000,
						DamageKoef = new DamageBonus
						{
							{ UnitCategory.Hero, 0.5f }
						},
						MinSplashDamage = 500,
						GlobalCooldown = 0.5f,
					},
					new SpellConfig()
					{
						SpellKind = SpellKind.EmptySpell,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 180,
						CastTime = 0,
						CooldownDelay = 9999999,
						AttackRange = 7,
						MinAttackRange = 2,
						SplashAttackRadius = 0,
						AttackDamage = 0,
						SplashAttackDamage = 0,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						},
					}
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.Destruction,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 2,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig() 
			{
				MonsterKind = MonsterKind.RevoGirlSmall,
				BuildCooldown = 5,
				BuyCost = new GameResources( 60, 0, 0, 0 ),
				ResearchCost = new GameResources( 60, 0, 0, 0 ),
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 10,

					MaxHP = 250,
					Armor = 0, //% 0..90
					Mass = 150,
					PunchResistance = 0.5f, //0 - нельзя заморозить/развернуть
					RotationSpeed = 5,
					Speed = 2,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Biological,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = 3,
					MaxZ = 3,
					HalfWidth = 0.175f,
					HealthBarOffset = new Vector3(0, 2.1f, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// RevoGirlSmall's attack equals RevoGirl's apart from CastTime 0.2 instead
						// of 0.1. The unit is Neutral, has MinZ and MaxZ both at 3, and sets Mass
						// 150 and RotationSpeed 5, which RevoGirl leaves unset.
						SpellKind = SpellKind.DefaultRangedAttack,
						AttackDamage = 70,
						AttackRange = 7,
						CooldownDelay = 1.8f,
						CastTime = 0.2f,
						GlobalCooldown = 0.6f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Flying,
							UnitCategory.Ground
						}
					},
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.SteamoCopterBoss,
				BuildCooldown = 15,
				BuyCost = new GameResources( 175, 100, 0, 0 ),
				ResearchCost = new GameResources( 175, 100, 0, 0 ),
				Reqs = new Requirements() { new MonsterRequirement(MonsterKind.RevoGirl, 1), new MonsterRequirement(MonsterKind.Hammer, 1) },
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 15,

					MaxHP = 3000,
					Armor = 10, //% 0..90
					Mass = 1000,
					PunchResistance = 0.5f, //0 - нельзя заморозить/развернуть
					RotationSpeed = 4,
					Speed = 6,
					Race = Race.Neutral,					
					Category = UnitCategory.Flying | UnitCategory.Mechanical | UnitCategory.Armored,

					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					MinZ = -1,
					MaxZ = -1,
					HalfWidth = 1.4f,
					HealthBarOffset = new Vector3(0, -0.4f, 0),
					PositionOffset = new Vector3(0, 3, 0),
					AlignHorizontally = true,
					AggroTime = 0.2f,
					AggroMemory = 4,
					AggroRangeFront = 12,
					AggroRangeBack = 8,
					VisionRange = 15,
					MaxAmmo = 1
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// SteamoCopterBoss's CopterShot deals 200, twice SteamoCopter's, and lists
						// Flying only. The bomb below splashes 1000 with a Hero entry of 0.5, and,
						// as on SteamoCopter, AmmoCount 1 matches UnitConfig.MaxAmmo 1. Its Reqs
						// name RevoGirl and Hammer, the same pair as SteamoCopter's.
						SpellKind = SpellKind.CopterShot,
						SpellRange = SpellRange.Ranged,
						DefaultAttack = true,
						MaxFireAngle = 180,
						DamageEffects = DamageEffect.AnyDamage,
						ResearchCost = new GameResources( 0, 0, 0, 0 ),
						AttackDamage = 200,
						CooldownDelay = 1.5f,
						AttackRange = 8,
						CastTime = 0.5f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Flying
						}
					},
					new SpellConfig() //Drop The Bomb!
					{
						DisableAggro = true,
						SpellKind = SpellKind.DropTheBomb,
						SpellRange = SpellRange.Ranged,
						RangeKind = RangeKind.Center,
						ShowInUI = true,
						MaxFireAngle = 180,
						DamageEffects = DamageEffect.AnyDamage,
						UsePrediction = true,
						CastTime = 0,
						CooldownDelay = 0,
						AttackRange = 1.5f,
						AttackRange2 = 1.5f,
						SplashAttackRadius = 4,
						AttackDamage = 0,
						DamageKoef = new DamageBonus
						{
							{ UnitCategory.Hero, 0.5f }
						},
						SplashAttackDamage = 1000,
						SplashMaxMonsterCount = 5,
						PunchSpeed = 16,
						PunchOffset = new Vector3( 0, -1, 0 ),
						GlobalCooldown = 0.5f,
						AmmoCount = 1,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					}
				},
				DeathSpell = new SpellConfig()
				{
					SpellKind = SpellKind.AirCrash,
					AttackDamage = 0,
					SplashAttackDamage = 100,
					SplashAttackRadius = 2,
					CastTime = 0,
					IncludeCategory = new List<UnitCategory>()
					{
						UnitCategory.Ground
					}
				}
			},
			new MonsterConfig() 
			{
				MonsterKind = MonsterKind.HammerBoss,
				BuildCooldown = 5,
				BuyCost = new GameResources( 80, 0, 0, 0 ),
				ResearchCost = new GameResources( 80, 0, 0, 0 ),
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					ResearchTime = 10,

					MaxHP = 1500,
					Armor = 10, //% 0..90
					Mass = 250,
					PunchResistance = 0.5f, //0 - нельзя заморозить/развернуть
					RotationSpeed = 7,
					Speed = 2.5f,
					Race = Race.Neutral,					
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Armored,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					MinZ = 2,
					MaxZ = 2.5f,
					HalfWidth = 0.75f,
					HealthBarOffset = new Vector3(0, 2.125f, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// HammerBoss's melee equals Hammer's in every field but AttackDamage,
						// which is 200 here. The unit has MaxHP 1500 against Hammer's 600 and adds
						// Mass, RotationSpeed and PunchResistance.
						SpellKind = SpellKind.DefaultMeleeAttack,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 90,
						DamageEffects = DamageEffect.AnyBulletDamage,
						ColldownGroup = SpellCooldownGroup.Hand2,
						ResearchCost = new GameResources( 0, 0, 0, 0 ),
						AttackDamage = 200,
						CooldownDelay = 1.5f,
						AttackRange = 0.5f,
						CastTime = 0.5f,
						PunchSpeed = 13,
						PunchOffset = new Vector3( 0, -2, -1 ),
						GlobalCooldown = 0.8f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
				}
			},
			// aliens: the plain values of SteamHero, RevoGirl and SteamoCopter
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.AlienHero,
				InitialPollSize = 1,
				MaxLevel = 85,
				BuildCooldown = 5,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					RotationSpeed = 10f,
					Speed = 3,
					VisionRange = 14,
					Race = Race.Aliens,
					Mass = 300,
					MaxHP = 1000,
					AutoHealSpeed = 30,
					AutoHealDelay = 2, //sec
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Armored | UnitCategory.Hero,
					Armor = 20,
					PunchResistance = 99999,
					HalfWidth = 0.25f,
					AggroRangeFront = 15,
					AggroRangeBack = 15
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// AlienHero's spell sets only AttackDamage 40 and AttackRange 6, exactly
						// as SteamHeroEnemy's does, so every other field comes from
						// SpellsSetup.DefaultRangedAttack. Apart from Race.Aliens, the unit
						// matches SteamHeroEnemy's UnitConfig value for value.
						AttackDamage = 40,
						AttackRange = 6
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.AlienWithGun,
				BuildCooldown = 5,
				BuyCost = new GameResources( 60, 0, 0, 0 ),
				ResearchCost = new GameResources( 60, 0, 0, 0 ),
				InitialPollSize = 8,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 250,
					Speed = 2,
					Race = Race.Aliens,
					Category = UnitCategory.Ground | UnitCategory.Biological,
					HalfWidth = 0.175f,
					HealthBarOffset = new Vector3(0, 2.1f, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// AlienWithGun's spell sets damage 70, range 7 and cooldown 1.8 but not
						// CastTime, GlobalCooldown or IncludeCategory. RevoGirl's spell of the
						// same type sets those to 0.1, 0.6 and Flying plus Ground; here they come
						// from SpellsSetup.DefaultRangedAttack. The unit sets no Armor,
						// DamageEffects or MinZ/MaxZ.
						AttackDamage = 70,
						AttackRange = 7,
						CooldownDelay = 1.8f
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.WalkingMine,
				BuildCooldown = 5,
				BuyCost = new GameResources( 60, 0, 0, 0 ),
				ResearchCost = new GameResources( 60, 0, 0, 0 ),
				InitialPollSize = 8,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 250,
					Speed = 2,
					Race = Race.Aliens,
					Category = UnitCategory.Ground | UnitCategory.Biological,
					HalfWidth = 0.175f,
					HealthBarOffset = new Vector3(0, 2.1f, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// WalkingMine's entry matches AlienWithGun's value for value, spell
						// included. The entries are separate objects, so changing one kind's
						// numbers leaves the others as they are.
						AttackDamage = 70,
						AttackRange = 7,
						CooldownDelay = 1.8f
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.DeathBall,
				BuildCooldown = 5,
				BuyCost = new GameResources( 60, 0, 0, 0 ),
				ResearchCost = new GameResources( 60, 0, 0, 0 ),
				InitialPollSize = 8,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 250,
					Speed = 2,
					Race = Race.Aliens,
					Category = UnitCategory.Ground | UnitCategory.Biological,
					HalfWidth = 0.175f,
					HealthBarOffset = new Vector3(0, 2.1f, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// DeathBall repeats the same alien template: MaxHP 250, Speed 2, and the
						// 70-damage DefaultRangedAttack at range 7 with cooldown 1.8, about 38.9
						// damage per cooldown unit.
						AttackDamage = 70,
						AttackRange = 7,
						CooldownDelay = 1.8f
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Disenergizer,
				BuildCooldown = 5,
				BuyCost = new GameResources( 60, 0, 0, 0 ),
				ResearchCost = new GameResources( 60, 0, 0, 0 ),
				InitialPollSize = 8,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 250,
					Speed = 2,
					Race = Race.Aliens,
					Category = UnitCategory.Ground | UnitCategory.Biological,
					HalfWidth = 0.175f,
					HealthBarOffset = new Vector3(0, 2.1f, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// Disenergizer is another copy of the same template, with BuyCost and
						// ResearchCost of 60 in the first slot and InitialPollSize 8.
						AttackDamage = 70,
						AttackRange = 7,
						CooldownDelay = 1.8f
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.MindController,
				BuildCooldown = 5,
				BuyCost = new GameResources( 60, 0, 0, 0 ),
				ResearchCost = new GameResources( 60, 0, 0, 0 ),
				InitialPollSize = 8,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 250,
					Speed = 2,
					Race = Race.Aliens,
					Category = UnitCategory.Ground | UnitCategory.Biological,
					HalfWidth = 0.175f,
					HealthBarOffset = new Vector3(0, 2.1f, 0),
					AggroTime = 0.5f,
					AggroMemory = 4,
					AggroRangeFront = 10,
					AggroRangeBack = 7,
					VisionRange = 10
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// MindController is the last of the identical alien ground entries; like
						// the others it has empty Reqs and BuildCooldown 5.
						AttackDamage = 70,
						AttackRange = 7,
						CooldownDelay = 1.8f
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Interceptor,
				BuildCooldown = 15,
				BuyCost = new GameResources( 175, 100, 0, 0 ),
				ResearchCost = new GameResources( 175, 100, 0, 0 ),
				InitialPollSize = 4,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 750,
					Armor = 10, //% 0..90
					Speed = 6,
					Race = Race.Aliens,
					Category = UnitCategory.Flying | UnitCategory.Mechanical | UnitCategory.Armored,
					HalfWidth = 1.4f,
					PositionOffset = new Vector3(0, 3, 0),
					AggroTime = 0.2f,
					AggroMemory = 4,
					AggroRangeFront = 12,
					AggroRangeBack = 8,
					VisionRange = 15
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// Interceptor's attack takes CopterShot's damage of 100 and range of 8 but
						// through SpellsSetup.DefaultRangedAttack. The entry has no
						// IncludeCategory, bomb spell, MaxAmmo or DeathSpell. Its Reqs are empty
						// although BuildCooldown is 15.
						AttackDamage = 100,
						AttackRange = 8
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Ufo,
				BuildCooldown = 15,
				BuyCost = new GameResources( 175, 100, 0, 0 ),
				ResearchCost = new GameResources( 175, 100, 0, 0 ),
				InitialPollSize = 4,
				Reqs = new Requirements(),
				UnitConfig = new UnitConfig()
				{
					MaxHP = 750,
					Armor = 10, //% 0..90
					Speed = 6,
					Race = Race.Aliens,
					Category = UnitCategory.Flying | UnitCategory.Mechanical | UnitCategory.Armored,
					HalfWidth = 1.4f,
					PositionOffset = new Vector3(0, 3, 0),
					AggroTime = 0.2f,
					AggroMemory = 4,
					AggroRangeFront = 12,
					AggroRangeBack = 8,
					VisionRange = 15
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellsSetup.DefaultRangedAttack()
					{
						// Ufo's entry matches Interceptor's field for field.
						AttackDamage = 100,
						AttackRange = 8
					}
				}
			},
			// special 
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Atara,
				MaxLevel = 85,
				BuildCooldown = 5,
				Reqs = new Requirements(),
				FinishAttackDamage = 6,
				UnitConfig = new UnitConfig()
				{
					RotationSpeed = 13f,
					Speed = 1,
					VisionRange = 14,
					MaxZ = 1.5f,
					Race = Race.Nature,
					Mass = 300,
					MaxHP = 1000,
					HealthBarOffset = new Vector3(0, 1.3f, 0),
					HealthBarSizeScale = 2,
					Category = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Armored | UnitCategory.Hero,

					DamageEffects = DamageEffect.Blood | DamageEffect.StealUnitEffect,
					Armor = 20,
					PunchResistance = 99999,
					HalfWidth = 0.25f,
					AggroRangeFront = 15,
					AggroRangeBack = 15
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// Atara's attack is a plain SpellConfig whose SpellKind is
						// DefaultRangedAttack, but it sets no SpellRange and an AttackRange of
						// only 0.5, with 300 damage against Ground. The entry is the only one that
						// sets FinishAttackDamage, here 6. Its unit sets MaxZ 1.5 without MinZ,
						// and Speed 1.
						SpellKind = SpellKind.DefaultRangedAttack,
						DefaultAttack = true,
						MaxFireAngle = 90,
						DamageEffects = DamageEffect.AnyBulletDamage,
						ResearchCost = new GameResources( 0, 0, 0, 0 ),
						AttackDamage = 300,
						CooldownDelay = 1.5f,
						AttackRange = 0.5f,
						CastTime = 0.5f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground
						}
					},
				}
			},
			new MonsterConfig() 
			{
				MonsterKind = MonsterKind.LightningBall,
				UnitConfig = new UnitConfig()
				{
					Race = Race.Effects,
					Mass = 10000,
					MinZ = 1,
					MaxZ = 1.5f,
					AggroTime = 0.5f,
					AggroRangeFront = 1.5f,
					PositionOffset = new Vector3(0, 4, 0),
					MaxHP = 10000,
					HealthBarOffset = new Vector3(0, 2, 0),
					Category = UnitCategory.Invul,
					HalfWidth = 0.5f,
					Speed = 3.5f,
					VisionRange = 15
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// LightningBall's BallLightningShot can be cast while walking, with
						// CastTime 0 and MaxFireAngle 360. It deals 200 every 0.75, about 266.7
						// per cooldown unit, at range 2.5 with EffectDuration 3.2. The unit's only
						// Category flag is Invul and its Race is Effects. The entry sets no Reqs,
						// costs or BuildCooldown.
						SpellKind = SpellKind.BallLightningShot,
						SpellRange = SpellRange.Ranged,
						CanWalkAndCast = true,
						DefaultAttack = true,
						MaxFireAngle = 360,
						DamageEffects = DamageEffect.AnyDamage,
						AttackDamage = 200,
						CooldownDelay = 0.75f,
						AttackRange = 2.5f,
						CastTime = 0,
						EffectDuration = 3.2f,
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Flying,
							UnitCategory.Ground
						}
					}
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.Tornado,
				UnitConfig = new UnitConfig()
				{
					Race = Race.Effects,
					Mass = 10000,
					MinZ = 1,
					MaxZ = 1.5f,

					MaxHP = 10000, 
					Category = UnitCategory.Invul,
					HalfWidth = 1.5f,
					Speed = 2,
					VisionRange = 10,
					IgnoreTeleports = true
				},
				SpellConfig = new List<SpellConfig>()
				{
					new SpellConfig()
					{
						// TornadoAttack has the smallest non-zero CooldownDelay in the table,
						// 0.05. Counting the cooldown alone, that allows 20 casts per cooldown
						// unit, or 4000 damage at 200 each. FriendlyFire is set, Duration is 7,
						// and the spell includes Ground and Flying but excludes Hero, Massive and
						// Building. The unit sets IgnoreTeleports, as WallPlant and EnergyWall
						// also do.
						SpellKind = SpellKind.TornadoAttack,
						CanWalkAndCast = true,
						SpellRange = SpellRange.Melee,
						DefaultAttack = true,
						MaxFireAngle = 180,
						DamageEffects = DamageEffect.AnyBulletDamage,
						FriendlyFire = true,
						CastTime = 0,
						CooldownDelay = 0.05f,
						Duration = 7,
						AttackDamage = 200,
						AttackRange = 0.1f,	
						GlobalCooldown = 0,
						ExcludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Hero,
							UnitCategory.Massive,
							UnitCategory.Building
						},
						IncludeCategory = new List<UnitCategory>()
						{
							UnitCategory.Ground,
							UnitCategory.Flying
						}
					}
				}
			},
			new MonsterConfig() 
			{
				MonsterKind = MonsterKind.WallPlant,
				UnitConfig = new UnitConfig()
				{
					Race = Race.Neutral,
					Mass = 10000,
					PunchResistance = 10000,
					MaxHP = 15000,
					HealthBarOffset = new Vector3(0, 3, -2f),
					HealthBarSizeScale = 2,
					Category = UnitCategory.Ground | UnitCategory.Massive,
					DamageEffects = DamageEffect.StealUnitEffect | DamageEffect.WoodSparks,
					HalfWidth = 1.5f,
					Speed = 0,
					VisionRange = 0,
					IgnoreTeleports = true
				}
			},
			new MonsterConfig()
			{
				MonsterKind = MonsterKind.EnergyWall,
				UnitConfig = new UnitConfig()
				{
					Race = Race.Effects,
					Mass = 10000,
					PunchResistance = 10000,
					MaxHP = 15000,
					HealthBarOffset = new Vector3(0, 3, -2f),
					HealthBarSizeScale = 2,
					Category = UnitCategory.Ground,
					DamageEffects = DamageEffect.Sparks | DamageEffect.StealUnitEffect,
					HalfWidth = 1.5f,
					Speed = 0,
					VisionRange = 0,
					IgnoreTeleports = true
				}
			}
		};

		// Filled only after the whole list exists, keyed by the MonsterKind enum.
		Monsters = new Dictionary<MonsterKind, MonsterConfig>();
		// Walks MonsterList in declaration order, so every entry must have a distinct MonsterKind.
		foreach (MonsterConfig monster in MonsterList)
		{
			// Dictionary.Add throws ArgumentException for a key already present instead of
			// replacing it as the indexer would, so an entry with an existing MonsterKind breaks
			// the static constructor. A null element in the list would throw
			// NullReferenceException on monster.MonsterKind.
			Monsters.Add( monster.MonsterKind, monster );
		}
	}

	/// <summary>
	/// Looks up the shared definition and hands it, with the level, to MakeLevel. The level is
	/// passed on as given; GetMaxLevel is not consulted here.
	/// </summary>
	public static MonsterLevelConfig GetMonsterLevelConfig( MonsterKind monsterKind, int level )
	{
		// For a missing kind, GetOriginalMonsterConfig logs an error and returns null, and that
		// null goes straight into MakeUniqueMonsterLevelConfig.
		return MakeUniqueMonsterLevelConfig(GetOriginalMonsterConfig( monsterKind ), level);
	}

	/// <summary>
	/// Reads only UpgradeCost, yet builds the complete level config to get it.
	/// </summary>
	public static int GetMonsterUpgradeCost( MonsterKind monsterKind, int level )
	{
		// Each call runs MakeLevel again; a caller needing several values for one level can call
		// GetMonsterLevelConfig once and read them all.
		var item = GetMonsterLevelConfig( monsterKind, level );
		// Narrowed by an explicit int cast. A null result from the line above would throw
		// NullReferenceException here.
		return (int)item.UpgradeCost;
	}

	/// <summary>
	/// Returns the stored object itself, the same reference GetMonsterConfig returns, so changes a
	/// caller makes to it persist for every later lookup. Unlike GetMonsterConfig, it always logs
	/// on a miss.
	/// </summary>
	public static MonsterConfig GetOriginalMonsterConfig( MonsterKind monsterKind )
	{
		MonsterConfig config;
		// TryGetValue leaves config at null when the key is absent.
		if ( Monsters.TryGetValue( monsterKind, out config ) )
		{
			// The shared instance from the table.
			return config;
		}
		// string.Format inserts the enum's name; a value with no named member, such as
		// (MonsterKind)999, prints as 999.
		Debug.LogError(string.Format("Monsters setup has no monster {0}", monsterKind));
		// Null goes back to the caller; GetMonsterLevelConfig and OverrideAggroMemory use the
		// result without a null check.
		return null;
	}

	/// <summary>
	/// Thin public wrapper that accepts any MonsterConfig, not only those from the table, and makes
	/// no null check before calling MakeLevel.
	/// </summary>
	public static MonsterLevelConfig MakeUniqueMonsterLevelConfig( MonsterConfig monsterConfig, int level )
	{
		// Whatever MakeLevel returns is passed back unchanged.
		return monsterConfig.MakeLevel( level );
	}

	/// <summary>
	/// Builds a level config as if the definition had a different AggroMemory. It writes the value
	/// into the shared UnitConfig, calls MakeLevel, then puts the old value back, so the override
	/// is in place only while MakeLevel runs.
	/// </summary>
	public static MonsterLevelConfig OverrideAggroMemory( MonsterKind monsterKind, int level, int value )
	{
		// The shared instance, not a copy, so during this call any reader of this kind's
		// definition sees the overridden value. An absent kind yields null, and the next line then
		// throws NullReferenceException.
		MonsterConfig monsterConfig = GetOriginalMonsterConfig( monsterKind );
		// Saved as float, since values such as Eagle's 0.3 are fractional; the int parameter
		// converts implicitly on the next line.
		float lastAggroMemory = monsterConfig.UnitConfig.AggroMemory;
		// For Scorpion, whose table value is 2, a call with value 10 makes the definition read 10
		// here.
		monsterConfig.UnitConfig.AggroMemory = value;
		// MakeLevel sees the definition with the overridden AggroMemory.
		MonsterLevelConfig ret = MakeUniqueMonsterLevelConfig( monsterConfig, level );
		// Restores the saved value, returning Scorpion to 2 in the example above. The method has
		// no try/finally, so this step is skipped when MakeLevel throws, and the override then
		// stays in the table.
		monsterConfig.UnitConfig.AggroMemory = lastAggroMemory;
		// The level config built while the override was in place.
		return ret;
	}

	/// <summary>
	/// Returns the definition's MaxLevel. Only SteamHero, SteamHeroEnemy, Elf, AlienHero and Atara
	/// set it, all to 85; every other entry keeps MonsterConfig's default.
	/// </summary>
	public static int GetMaxLevel( MonsterKind monsterKind )
	{
		MonsterConfig config;
		// Same dictionary lookup as the other getters; nothing here is cached separately.
		if ( Monsters.TryGetValue( monsterKind, out config ) )
		{
			// The raw stored value, with no clamping.
			return config.MaxLevel;
		}
		// Logs under its own message, distinct from the other lookups' messages.
		Debug.LogError(string.Format("Cannot find monster {0} max level", monsterKind));
		// On a miss it returns 1 rather than null or 0, so callers still get a positive bound.
		return 1;
	}

	/// <summary>
	/// Same lookup as GetOriginalMonsterConfig, but passing assert as false suppresses the error
	/// log. GetMonsterConfig(kind, false) == null therefore serves as a quiet test of whether a
	/// kind is defined.
	/// </summary>
	public static MonsterConfig GetMonsterConfig( MonsterKind monsterKind, bool assert = true )
	{
		MonsterConfig result;
		if ( Monsters.TryGetValue( monsterKind, out result ) )
		{
			// The shared stored instance, the same reference the other getters return.
			return result;
		}
		// Logged only when assert is true, which is the default.
		if (assert) Debug.LogError(string.Format("Cannot find monster {0} config", monsterKind));
		// Null on a miss whether or not the error was logged.
		return null;
	}
}
