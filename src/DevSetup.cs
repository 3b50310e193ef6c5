/*
 * Holds the starting setup used for development play: a difficulty level, two race presets with
 * hero spell and monster levels, starting wood and crystal, and starting spells per race.
 * HumanPlayer and ComputerPlayer choose which preset each side starts from. AutoResearch then
 * marks as researched, for both players, every spell and monster key listed in that player's own
 * level tables.
 */
using System.Collections.Generic;

public static class DevSetup
{
    public static DifficultyLevel DifficultyLevel = DifficultyLevel.Easy;

    public static InitialProgress HumanRace = new InitialProgress
    {
        Race = Race.Human,
        HeroMonster = MonsterKind.SteamHero,
        SessionProgress = new SessionProgress
        {
            HeroSpellLevel = new Dictionary<SpellKind, pint>
            {
                { SpellKind.SpawnHero, 1 },
                { SpellKind.TeleportHero, 1 },
                { SpellKind.Reinforce, 1 },
                { SpellKind.VolcanoEruption, 1 },
                { SpellKind.CallTheBomb, 1 }
            },
            MonsterLevel = new Dictionary<MonsterKind, pint>
            {
                { MonsterKind.Atara, 1 },
            }
        }
    };

    public static InitialProgress NatureRace = new InitialProgress
    {
        Race = Race.Nature,
        HeroMonster = MonsterKind.Elf,
        SessionProgress = new SessionProgress
        {
            HeroSpellLevel = new Dictionary<SpellKind, pint>
            {
                { SpellKind.Lightning, 1 },
                { SpellKind.ChainLightning, 1 },
                { SpellKind.BallLightning, 1 },
                { SpellKind.Tornado, 1 },
                { SpellKind.VolcanoEruption, 1 },
                { SpellKind.Blizzard, 1 },
                { SpellKind.Earthquake, 1 }
            },
            MonsterLevel = new Dictionary<MonsterKind, pint>
            {
                { MonsterKind.Scorpion, 1 },
                { MonsterKind.Druid, 1 },
                { MonsterKind.Mastadont, 1 },
                { MonsterKind.Dragon, 1 },
                { MonsterKind.Eagle, 1 },
                { MonsterKind.ElfArcher, 1 },
                { MonsterKind.Ent, 1 }
            }
        }
    };

    /// <summary>
    /// Static field initializers run in textual order, so both presets must be declared above these
    /// two lines or the fields would read unset values. Assigning the other preset here swaps the
    /// races of the two sides.
    /// </summary>
    public static InitialProgress HumanPlayer = HumanRace;
    public static InitialProgress ComputerPlayer = NatureRace;

    /// <summary>
    /// Only wood and crystal get starting amounts here.
    /// </summary>
    public static GameResources InitialResources = new GameResources {
      {ResourceType.Wood,    5000},
      {ResourceType.Crystal, 10000}
    };

    /// <summary>
    /// readonly only stops the field from being reassigned; the nested dictionaries can still be
    /// changed at run time. Every listed spell starts at level 1.
    /// </summary>
    public static readonly Dictionary<Race, Dictionary<SpellKind, int>> InitialSpells = 
      new Dictionary<Race, Dictionary<SpellKind, int>> {
        {Race.Human,  new Dictionary<SpellKind, int>{{SpellKind.SteamReload, 1}, {SpellKind.SteamShot, 1}}},
        {Race.Nature, new Dictionary<SpellKind, int>{{SpellKind.Lightning, 1}}},
        {Race.Alien,  new Dictionary<SpellKind, int>{{SpellKind.AlienShot, 1}}}
    };


    /// <summary>
    /// Passes each player's HeroSpellLevel and MonsterLevel keys but not their levels, so the
    /// research covers exactly the keys those tables hold when this runs. Both players are read
    /// through The.Players.
    /// </summary>
    public static void AutoResearch()
    {
        The.Players.Human.ResearchSpells(The.Players.Human.HeroSpellLevel.Keys);
        The.Players.Human.ResearchMonsters(The.Players.Human.MonsterLevel.Keys);
        The.Players.Computer.ResearchSpells(The.Players.Computer.HeroSpellLevel.Keys);
        The.Players.Computer.ResearchMonsters(The.Players.Computer.MonsterLevel.Keys);
    }
}
