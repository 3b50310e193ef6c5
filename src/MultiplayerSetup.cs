/*
 * Static configuration for multiplayer matches: scene pools per match kind, per-race tables of
 * mobs, spells and buildings, hero kinds, starting resources and starting spells. The static
 * constructor builds localized display names in the same order as GlobalSetup.MultiplayerTypes.
 * Two helpers draw a random race from GlobalSetup.RandomRaces and a random scene from the pool for
 * a given match kind.
 */
using System.Collections.Generic;
using UnityEngine;

internal static class MultiplayerSetup
{
    /// <summary>
    /// GetRandomScene picks among these names with equal chance, so listing a name twice would
    /// double its odds. Cooperative has a single entry, so it always yields that scene. A kind
    /// missing from this table makes GetRandomScene throw KeyNotFoundException.
    /// </summary>
    public static Dictionary<MultiplayerKind, string[]> ScenesSets = new Dictionary<MultiplayerKind, string[]>
    {
        { MultiplayerKind.Skirmish, new[] { "AllYouNeed", "AllYouNeedGreen", "AppleOfDiscord", "Small", "Large" } },
        { MultiplayerKind.Deathmatch, new[] { "AllYouNeed", "AllYouNeedGreen", "AppleOfDiscord", "Small", "Large", "AlternativeWays" } },
        { MultiplayerKind.QuickPlay, new[] { "AllYouNeed", "AllYouNeedGreen", "AppleOfDiscord", "Large" } },
        { MultiplayerKind.DuelHuman, new[] { "AllYouNeed", "AllYouNeedGreen", "AppleOfDiscord", "Large" } },
        { MultiplayerKind.DuelNature, new[] { "AllYouNeed", "AllYouNeedGreen", "AppleOfDiscord", "Large" } },
        { MultiplayerKind.Cooperative, new[] { "Cooperative" } },
    };

    /// <summary>
    /// Index-aligned with GlobalSetup.MultiplayerTypes, so entry i is the name of
    /// GlobalSetup.MultiplayerTypes[i].
    /// </summary>
    public static string[] MultiplayerTypeStrings;

    public static Race DefaultRace = Race.Human;

    public static Dictionary<Race, Dictionary<MonsterKind, int>> AllowedMobs = new Dictionary<Race, Dictionary<MonsterKind, int>>
    {
        { Race.Human, new Dictionary<MonsterKind, int> { { MonsterKind.Hammer, 1 }, { MonsterKind.RevoGirl, 1 }, { MonsterKind.SawMachine, 1 }, { MonsterKind.SteamoCopter, 1 }, { MonsterKind.SteamTank, 1 }, { MonsterKind.Cannon, 1 }, { MonsterKind.Airship, 1 } } },
        { Race.Nature, new Dictionary<MonsterKind, int> { { MonsterKind.ElfArcher, 1 }, { MonsterKind.Scorpion, 1 }, { MonsterKind.Mastadont, 1 }, { MonsterKind.Eagle, 1 }, { MonsterKind.Ent, 1 }, { MonsterKind.Druid, 1 }, { MonsterKind.Dragon, 1 }, { MonsterKind.GiantAnt, 1 } } },
        { Race.Aliens, new Dictionary<MonsterKind, int> { { MonsterKind.AlienWithGun, 1 }, { MonsterKind.WalkingMine, 1 }, { MonsterKind.Interceptor, 1 }, { MonsterKind.DeathBall, 1 }, { MonsterKind.Disenergizer, 1 }, { MonsterKind.MindController, 1 }, { MonsterKind.Ufo, 1 } } }
    };

    public static readonly Dictionary<Race, Dictionary<SpellKind, int>> AllowedSpells = new Dictionary<Race, Dictionary<SpellKind, int>>
    {
        { Race.Human, new Dictionary<SpellKind, int> { { SpellKind.SteamReload, 1 }, { SpellKind.SteamShot, 1 }, { SpellKind.JetPack, 1 }, { SpellKind.Grenade, 1 }, { SpellKind.SmokeGrenade, 1 }, { SpellKind.FlameThrower, 1 }, { SpellKind.Follow, 1 }, { SpellKind.CallTheBomb, 1 } } },
        { Race.Nature, new Dictionary<SpellKind, int> { { SpellKind.Lightning, 1 }, { SpellKind.ChainLightning, 1 }, { SpellKind.BallLightning, 1 }, { SpellKind.Tornado, 1 }, { SpellKind.VolcanoEruption, 1 }, { SpellKind.Blizzard, 1 }, { SpellKind.Earthquake, 1 } } },
        { Race.Aliens, new Dictionary<SpellKind, int> { { SpellKind.AlienShot, 1 }, { SpellKind.StealUnit, 1 }, { SpellKind.ReverseTeleportation, 1 }, { SpellKind.InstantReinforcements, 1 }, { SpellKind.EnergyWall, 1 }, { SpellKind.PoisonousSmoke, 1 }, { SpellKind.OrbitalBombardment, 1 } } }
    };

    /// <summary>
    /// Only Human and Nature have entries, and Nature's table is empty, so an indexer lookup for
    /// Race.Aliens throws KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<Race, Dictionary<BuildingKind, int>> AllowedBuildings = new Dictionary<Race, Dictionary<BuildingKind, int>>
    {
        { Race.Human, new Dictionary<BuildingKind, int> { { BuildingKind.Rocket, 1 }, { BuildingKind.Barracks, 1 }, { BuildingKind.AntiAir, 1 }, { BuildingKind.AntiGroundSingle, 1 }, { BuildingKind.AntiGroundSplash, 1 } } },
        { Race.Nature, new Dictionary<BuildingKind, int> { } }
    };

    public static Dictionary<Race, MonsterKind> HeroMonster = new Dictionary<Race, MonsterKind>
    {
        { Race.Human, MonsterKind.SteamHero },
        { Race.Nature, MonsterKind.Elf },
        { Race.Aliens, MonsterKind.AlienHero }
    };

    public static Dictionary<Race, MonsterKind> HeroMonsterEnemy = new Dictionary<Race, MonsterKind>
    {
        { Race.Human, MonsterKind.SteamHeroEnemy },
        { Race.Nature, MonsterKind.Atara },
        { Race.Aliens, MonsterKind.AlienHero }
    };

    public static GameResources InitialResources = new GameResources(200, 0, 0, 0);

    /// <summary>
    /// Each starting spell is also listed in AllowedSpells for the same race.
    /// </summary>
    public static readonly Dictionary<Race, Dictionary<SpellKind, int>> InitialSpells = new Dictionary<Race, Dictionary<SpellKind, int>> {
        { Race.Human, new Dictionary<SpellKind, int> { { SpellKind.SteamReload, 1 }, { SpellKind.SteamShot, 1 } } },
        { Race.Nature, new Dictionary<SpellKind, int> { { SpellKind.Lightning, 1 } } },
        { Race.Aliens, new Dictionary<SpellKind, int> { { SpellKind.AlienShot, 1 } } } };

    /// <summary>
    /// Runs once, before the first access to any static member and after the field initializers
    /// above; the names it builds are not recomputed later.
    /// </summary>
    static MultiplayerSetup()
    {
        MultiplayerTypeStrings = new string[GlobalSetup.MultiplayerTypes.Length];
        for (int i = 0; i < GlobalSetup.MultiplayerTypes.Length; i++)
        {
            var multiplayerKind = GlobalSetup.MultiplayerTypes[i];
            // The enum member's name is the localization key, so renaming a MultiplayerKind member
            // changes which text is looked up.
            MultiplayerTypeStrings[i] = Localization.Get(multiplayerKind.ToString());
        }
    }

    public static Race GetRandomRace()
    {
        // Random.Range with int arguments excludes the upper bound, so the index stays in range.
        // RandomRaces must not be empty, because Range(0, 0) returns 0 and indexing an empty array
        // throws.
        return GlobalSetup.RandomRaces[Random.Range(0, GlobalSetup.RandomRaces.Length)];
    }

    public static string GetRandomScene(MultiplayerKind multiplayerKind)
    {
        var arr = ScenesSets[multiplayerKind];
        // With the five Skirmish names, Range(0, 5) yields 0 to 4.
        return arr[Random.Range(0, arr.Length)];
    }
}
