/*
 * Holds a static table of building configurations and answers lookups on it. The static
 * constructor declares five Human building configs in a list and indexes them by BuildingKind. It
 * then builds, for each race, a map from BuildingRole to BuildingKind; this must come second
 * because it reads configs through GetBuildingConfig. GetBuildingConfig logs and returns null for
 * an unknown kind. GetMaxLevel and GetBuildingLevelConfig index directly and throw on an unknown
 * kind, and GetBuildingLevelConfig also rejects levels above MaxLevel. Nothing writes to the
 * tables after type initialization.
 */
using System;
using System.Collections.Generic;

internal static class BuildingsSetup
{
    /// <summary>
    /// Kind-to-config index filled once in the static constructor. A repeated BuildingKind in the
    /// list would make Dictionary.Add throw and fail type initialization.
    /// </summary>
    private static readonly Dictionary<BuildingKind, BuildingConfig> Buildings;
    /// <summary>
    /// The configs in declaration order; they are the same objects that Buildings indexes.
    /// </summary>
    private static readonly List<BuildingConfig> BuildingList;

    /// <summary>
    /// For each Race value except None, a map from role to kind. A race with no configured building
    /// still gets an empty inner map, so GetBuildingKind returns None for it instead of throwing.
    /// </summary>
    private static Dictionary<Race, Dictionary<BuildingRole, BuildingKind>> BuildingKinds;

    /// <summary>
    /// Runs once, before the class is first used. If any step throws, the runtime raises
    /// TypeInitializationException and every later access to the class fails as well.
    /// </summary>
    static BuildingsSetup()
    {
        var buildings = new List<BuildingConfig>();

        // Root of the requirement chain, with an empty Requirements. Each later config names the
        // one declared before it, always with argument 1: AntiAir needs AntiGroundSingle, Barracks
        // needs AntiAir, Rocket needs Barracks, and AntiGroundSplash needs Rocket. All five share
        // Race.Human, the HumanBuilding category, VisionRange 8 and MaxLevel 10. Their
        // ConstructionCost differs only in the middle value: 100, 75, 150, 200 and 300.
        buildings.Add(new BuildingConfig
                          {
                              BuildingKind = BuildingKind.AntiGroundSingle,
                              BuildingRole = BuildingRole.GroundSingle,
                              MaxLevel = 10,
                              UnitConfig = new UnitConfig
                                               {
                                                   Race = Race.Human,
                                                   Category = UnitCategory.HumanBuilding,
                                                   VisionRange = 8,
                                               },
                              Reqs = new Requirements(),
                              ConstructionCost = new GameResources(0, 100, 0),
                              UpgradeIngameCost =
                                  new GameResourcesLevel {{ResourceType.Crystal, new lfloat(0, 25, 0)}},
                              SpellConfig = new List<SpellConfig>
                                                {
                                                    new SpellConfig
                                                        {
                                                            // Default ranged attack limited to Ground units,
                                                            // with MaxFireAngle 90. AttackDamage lists ten Curve
                                                            // entries whose first two arguments both run 1 to
                                                            // 10, matching MaxLevel. The third argument rises
                                                            // from 100 to 1325. Splash uses SplashAttackRadius 8
                                                            // and a SplashMaxMonsterCount built from lfloat(1,
                                                            // 1).
                                                            SpellKind = SpellKind.AntiGroundSingle,
                                                            SpellRange = SpellRange.Ranged,
                                                            DefaultAttack = true,
                                                            MaxFireAngle = 90,
                                                            DamageEffects = DamageEffect.AnyDamage,
                                                            AttackDamage = new lfloat
                                                                               {
                                                                                   new Curve(1, 1, 100),
                                                                                   new Curve(2, 2, 125),
                                                                                   new Curve(3, 3, 175),
                                                                                   new Curve(4, 4, 350),
                                                                                   new Curve(5, 5, 450),
                                                                                   new Curve(6, 6, 575),
                                                                                   new Curve(7, 7, 725),
                                                                                   new Curve(8, 8, 900),
                                                                                   new Curve(9, 9, 1100),
                                                                                   new Curve(10, 10, 1325),
                                                                               },
                                                            AttackDamageKoef = 1e-17f,
                                                            AttackRange = new lfloat(4, .5f),
                                                            CooldownDelay = 2.8f,
                                                            CastTime = 0.2f,
                                                            IncludeCategory =
                                                                new List<UnitCategory>
                                                                    {
                                                                        UnitCategory.Ground,
                                                                    },
                                                            SplashMaxMonsterCount = new lfloat(1, 1),
                                                            Special1 = 0.8f, //SplashPower
                                                            SplashAttackRadius = 8,
                                                        },
                                                }
                          });
        // Cheapest of the five at 75, yet it requires AntiGroundSingle. Its Crystal upgrade cost,
        // lfloat(0, 25, 0), is the same as AntiGroundSingle's.
        buildings.Add(new BuildingConfig
                          {
                              BuildingKind = BuildingKind.AntiAir,
                              BuildingRole = BuildingRole.Air,
                              MaxLevel = 10,
                              UnitConfig = new UnitConfig
                                               {
                                                   Race = Race.Human,
                                                   Category = UnitCategory.HumanBuilding,
                                                   VisionRange = 8,
                                               },
                              Reqs =
                                  new Requirements
                                      {
                                          new BuildingRequirement(BuildingKind.AntiGroundSingle, 1),
                                      },
                              ConstructionCost = new GameResources(0, 75, 0),
                              UpgradeIngameCost =
                                  new GameResourcesLevel {{ResourceType.Crystal, new lfloat(0, 25, 0)}},
                              SpellConfig = new List<SpellConfig>
                                                {
                                                    new SpellConfig
                                                        {
                                                            // Targets only Flying units, uses the Steam cooldown
                                                            // group and the Blood damage effect, and sets
                                                            // GlobalCooldown 0.5 alongside CooldownDelay 1.9.
                                                            // Its ten damage entries rise from 75 to 1200 over
                                                            // the same 1 to 10 arguments.
                                                            SpellKind = SpellKind.AntiAir,
                                                            SpellRange = SpellRange.Ranged,
                                                            IncludeCategory =
                                                                new List<UnitCategory>
                                                                    {
                                                                        UnitCategory.Flying,
                                                                    },
                                                            ColldownGroup = SpellCooldownGroup.Steam,
                                                            DamageEffects = DamageEffect.Blood,
                                                            DefaultAttack = true,
                                                            Duration = 0.5f,
                                                            CastTime = 0.1f,
                                                            CooldownDelay = 1.9f,
                                                            AttackRange = new lfloat(6, 1),
                                                            AttackDamage = new lfloat
                                                                               {
                                                                                   new Curve(1, 1, 75),
                                                                                   new Curve(2, 2, 100),
                                                                                   new Curve(3, 3, 150),
                                                                                   new Curve(4, 4, 225),
                                                                                   new Curve(5, 5, 325),
                                                                                   new Curve(6, 6, 450),
                                                                                   new Curve(7, 7, 600),
                                                                                   new Curve(8, 8, 775),
                                                                                   new Curve(9, 9, 975),
                                                                                   new Curve(10, 10, 1200),
                                                                               },
                                                            AttackDamageKoef = 1e-17f,
                                                            GlobalCooldown = 0.5f
                                                        },
                                                }
                          });
        // The only config whose Crystal upgrade cost has a nonzero first argument: lfloat(40, 40)
        // against a leading 0 in the other four.
        buildings.Add(
            new BuildingConfig
                {
                    BuildingKind = BuildingKind.Barracks,
                    BuildingRole = BuildingRole.Barracks,
                    MaxLevel = 10,
                    UnitConfig = new UnitConfig
                                     {
                                         Race = Race.Human,
                                         Category = UnitCategory.HumanBuilding,
                                         VisionRange = 8,
                                     },
                    Reqs =
                        new Requirements
                            {
                                new BuildingRequirement(BuildingKind.AntiAir, 1),
                            },
                    ConstructionCost = new GameResources(0, 150, 0),
                    UpgradeIngameCost =
                        new GameResourcesLevel {{ResourceType.Crystal, new lfloat(40, 40)}},
                    SpellConfig = new List<SpellConfig>
                                      {
                                          new SpellConfig
                                              {
                                                  // This spell sets no SpellRange, IncludeCategory,
                                                  // AttackDamage or DamageEffects, and both CastTime
                                                  // and CooldownDelay are zero. Apart from
                                                  // AttackRange, its only lfloat value is Special1.
                                                  SpellKind = SpellKind.Barracks,
                                                  DefaultAttack = true,
                                                  Duration = 0.5f,
                                                  CastTime = 0.0f,
                                                  CooldownDelay = 0.0f,
                                                  AttackRange = new lfloat(6, 1),
                                                  Special1 = new lfloat(2, 1), //number of units
                                                  GlobalCooldown = 0.5f
                                              },
                                      }
                });
        // Requires Barracks and costs 200 in the middle ConstructionCost slot. Its Crystal upgrade
        // cost is lfloat(0, 50).
        buildings.Add(new BuildingConfig
                          {
                              BuildingKind = BuildingKind.Rocket,
                              BuildingRole = BuildingRole.Rocket,
                              MaxLevel = 10,
                              UnitConfig = new UnitConfig
                                               {
                                                   Race = Race.Human,
                                                   Category = UnitCategory.HumanBuilding,
                                                   VisionRange = 8,
                                               },
                              Reqs = new Requirements
                                         {
                                             new BuildingRequirement(BuildingKind.Barracks, 1),
                                         },
                              ConstructionCost = new GameResources(0, 200, 0),
                              UpgradeIngameCost =
                                  new GameResourcesLevel {{ResourceType.Crystal, new lfloat(0, 50)}},
                              SpellConfig = new List<SpellConfig>
                                                {
                                                    new SpellConfig
                                                        {
                                                            // Hits Ground only and has the longest CooldownDelay
                                                            // of the five, at 6.0. DamageKoef maps Armored to 2.
                                                            // Its ten damage entries rise from 200 to 2650, the
                                                            // highest values declared here.
                                                            SpellKind = SpellKind.Rocket,
                                                            SpellRange = SpellRange.Ranged,
                                                            IncludeCategory =
                                                                new List<UnitCategory>
                                                                    {
                                                                        UnitCategory.Ground,
                                                                    },
                                                            DefaultAttack = true,
                                                            DamageEffects = DamageEffect.AnyDamage,
                                                            AttackDamage = new lfloat
                                                                               {
                                                                                   new Curve(1, 1, 200),
                                                                                   new Curve(2, 2, 250),
                                                                                   new Curve(3, 3, 350),
                                                                                   new Curve(4, 4, 700),
                                                                                   new Curve(5, 5, 900),
                                                                                   new Curve(6, 6, 1150),
                                                                                   new Curve(7, 7, 1450),
                                                                                   new Curve(8, 8, 1800),
                                                                                   new Curve(9, 9, 2400),
                                                                                   new Curve(10, 10, 2650),
                                                                               },
                                                            AttackDamageKoef = 1e-17f,
                                                            DamageKoef =
                                                                new DamageBonus {{UnitCategory.Armored, 2}},
                                                            CooldownDelay = 6.0f,
                                                            AttackRange = new lfloat(4, 1),
                                                            CastTime = 0.3f,
                                                            Special1 = new lfloat(3, 1), //SplashRadius
                                                        },
                                                }
                          });
        // Last link of the chain, requiring Rocket, and the most expensive to build at 300.
        buildings.Add(new BuildingConfig
                          {
                              BuildingKind = BuildingKind.AntiGroundSplash,
                              BuildingRole = BuildingRole.GroundSplash,
                              MaxLevel = 10,
                              UnitConfig = new UnitConfig
                                               {
                                                   Race = Race.Human,
                                                   Category = UnitCategory.HumanBuilding,
                                                   VisionRange = 8,
                                               },
                              Reqs = new Requirements
                                         {
                                             new BuildingRequirement(BuildingKind.Rocket, 1),
                                         },
                              ConstructionCost = new GameResources(0, 300, 0),
                              UpgradeIngameCost =
                                  new GameResourcesLevel {{ResourceType.Crystal, new lfloat(0, 75)}},
                              SpellConfig = new List<SpellConfig>
                                                {
                                                    new SpellConfig
                                                        {
                                                            // The only config that targets both Flying and
                                                            // Ground. It uses the Fire damage effect with
                                                            // EffectPower lfloat(300, 75) and EffectDuration
                                                            // 3.0, and sets SplashMaxMonsterCount 3 with
                                                            // SplashAttackRadius 10. DamageKoef maps Light to
                                                            // 0.5, and it sets DisablePrediction. It shares the
                                                            // MagicSpell cooldown group, sets GlobalCooldown 0,
                                                            // and has MaxFireAngle 60 against AntiGroundSingle's
                                                            // 90.
                                                            SpellKind = SpellKind.AntiGroundSplash,
                                                            SpellRange = SpellRange.Ranged,
                                                            DefaultAttack = true,
                                                            MaxFireAngle = 60,
                                                            DamageEffects = DamageEffect.Fire,
                                                            ColldownGroup = SpellCooldownGroup.MagicSpell,
                                                            AttackDamage = new lfloat
                                                                               {
                                                                                   new Curve(1, 1, 150),
                                                                                   new Curve(2, 2, 185),
                                                                                   new Curve(3, 3, 260),
                                                                                   new Curve(4, 4, 525),
                                                                                   new Curve(5, 5, 675),
                                                                                   new Curve(6, 6, 860),
                                                                                   new Curve(7, 7, 1090),
                                                                                   new Curve(8, 8, 1350),
                                                                                   new Curve(9, 9, 1650),
                                                                                   new Curve(10, 10, 2000),
                                                                               },
                                                            AttackDamageKoef = 1e-17f,
                                                            EffectPower = new lfloat(300, 75),
                                                            EffectDuration = 3.0f,
                                                            Duration = 0.5f,
                                                            AttackRange = new lfloat(4, 1),
                                                            CastTime = 0.5f,
                                                            CooldownDelay = 2.5f,
                                                            GlobalCooldown = 0f,
                                                            IncludeCategory =
                                                                new List<UnitCategory>
                                                                    {
                                                                        UnitCategory.Flying,
                                                                        UnitCategory.Ground
                                                                    },
                                                            DamageKoef =
                                                                new DamageBonus {{UnitCategory.Light, 0.5f}},
                                                            SplashAttackRadius = 10,
                                                            SplashMaxMonsterCount = 3,
                                                            DisablePrediction = true,
                                                        },
                                                }
                          });

        // The list is stored as built. Buildings then indexes these same instances, so a config
        // reached through either table is the same object.
        BuildingList = buildings;

        // Buildings must be filled before the race loop below, because that loop reads each config
        // through GetBuildingConfig, which looks only in Buildings.
        BuildingKinds = new Dictionary<Race, Dictionary<BuildingRole, BuildingKind>>();
        Buildings = new Dictionary<BuildingKind, BuildingConfig>();
        foreach (var cfg in BuildingList)
            Buildings.Add(cfg.BuildingKind, cfg);
        // Enum.GetValues covers every Race member, so any Race value except None gets a role map
        // even when it has no building. Within one race, two configs sharing a BuildingRole would
        // make the inner Add throw. With the five configs above, the Human map gets GroundSingle
        // to AntiGroundSingle, Air to AntiAir, Barracks to Barracks, Rocket to Rocket and
        // GroundSplash to AntiGroundSplash, and every other race's map stays empty.
        foreach (Race race in Enum.GetValues(typeof (Race)))
        {
            if (race == Race.None) continue;
            BuildingKinds.Add(race, new Dictionary<BuildingRole, BuildingKind>());

            // Only the configured kinds: GoldSetup names kinds (ChristmasTree, Chest...) that have no
            // config here, and GetBuildingConfig returns null for them.
            foreach (BuildingKind bk in Buildings.Keys)
            {
                if (bk == BuildingKind.None) continue;
                var cfg = GetBuildingConfig(bk);
                if (cfg.UnitConfig.Race == race)
                    BuildingKinds[race].Add(cfg.BuildingRole, bk);
            }
        }
    }

    /// <summary>
    /// Returns BuildingKind.None when the race has no building in that role. For example, (Human,
    /// Rocket) gives Rocket, while any race other than Human gives None for every role. Race.None
    /// has no entry in BuildingKinds, so the outer indexer throws KeyNotFoundException for it.
    /// </summary>
    public static BuildingKind GetBuildingKind(Race race, BuildingRole buildingRole)
    {
        BuildingKind result;
        if (!BuildingKinds[race].TryGetValue(buildingRole, out result))
        {
            return BuildingKind.None;
        }
        return result;
    }

    /// <summary>
    /// Goes through GetBuildingConfig, so an unknown kind first logs "Building not found". The
    /// returned null is then dereferenced, which throws NullReferenceException.
    /// </summary>
    public static BuildingRole GetBuildingRole(BuildingKind buildingKind)
    {
        return GetBuildingConfig(buildingKind).BuildingRole;
    }

    /// <summary>
    /// Logs and returns null for a kind with no config, so callers must handle null. When the kind
    /// is found, the value is read a second time through the indexer, and both reads give the same
    /// object.
    /// </summary>
    public static BuildingConfig GetBuildingConfig(BuildingKind buildingKind)
    {
        BuildingConfig value;
        if (!Buildings.TryGetValue(buildingKind, out value))
        {
            UnityEngine.Debug.LogError("Building not found: " + buildingKind);
            return null;
        }
        return Buildings[buildingKind];
    }

    /// <summary>
    /// Only the upper bound is checked. A level above MaxLevel, such as 11 for any of the five
    /// configs, logs an error and returns null. Any level up to 10, including 0 or a negative
    /// number, goes to MakeLevel unchanged. An unknown kind throws KeyNotFoundException inside
    /// GetMaxLevel before anything is logged.
    /// </summary>
    public static BuildingLevelConfig GetBuildingLevelConfig(BuildingKind buildingKind, int level)
    {
        if (level > GetMaxLevel(buildingKind))
        {
            UnityEngine.Debug.LogError(string.Format("Buildign {0} level {1} is too big", buildingKind, level));
            return null;
        }

        return Buildings[buildingKind].MakeLevel(level);
    }

    /// <summary>
    /// Indexes Buildings directly, so an unknown kind throws KeyNotFoundException, unlike
    /// GetBuildingConfig, which logs and returns null.
    /// </summary>
    public static int GetMaxLevel(BuildingKind buildingKind)
    {
        return Buildings[buildingKind].MaxLevel;
    }
}
