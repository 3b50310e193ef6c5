/*
 * Static tier tables list, per race, which monster and spell kinds belong to which tier. The
 * static constructor turns them into cumulative lists for tiers 0 to 4, where each list holds
 * every kind whose tier is at or below that index. GetSpells and GetMonsters serve those cached
 * lists, while the Raw methods rebuild from the tables on each call. GetMonsterTier and
 * GetSpellTier search the tables the other way, from kind to tier.
 */
using System.Collections.Generic;

public static class TiersSetup
{
    /// <summary>
    /// Human is the only race here and has no tiers, so every cached monster list for Human is
    /// empty.
    /// </summary>
    public readonly static Dictionary<Race, Dictionary<int, List<MonsterKind>>> Monsters = new Dictionary
            <Race, Dictionary<int, List<MonsterKind>>>
    {
        {Race.Human, new Dictionary<int, List<MonsterKind>>
           {
            }},
    };

    public readonly static Dictionary<Race, Dictionary<int, List<SpellKind>>> Spells = new Dictionary
            <Race, Dictionary<int, List<SpellKind>>>
    {
        {Race.Human, new Dictionary<int, List<SpellKind>>
           {
               {1, new List<SpellKind> {
                   SpellKind.CallTheBomb, SpellKind.VolcanoEruption,
                   SpellKind.Reinforce, 
                   SpellKind.TeleportHero,
                   SpellKind.SpawnHero,
               }},
           }},
    };

    public readonly static Dictionary<Race, Dictionary<int, List<SpellKind>>> AdditionalSpellsLeft = new Dictionary
            <Race, Dictionary<int, List<SpellKind>>>
    {
        {Race.Human, new Dictionary<int, List<SpellKind>>
           {
            }},
        {Race.Nature, new Dictionary<int, List<SpellKind>>
           {
            }},
        {Race.Aliens, new Dictionary<int, List<SpellKind>>
           {
            }},
    };

    private static Dictionary<Race, List<SpellKind>[]> SpellTiers;
    private static Dictionary<Race, List<MonsterKind>[]> MonsterTiers;

    /// <summary>
    /// Field initializers run before this body, so the tables already exist. Races missing from a
    /// table get no cache entry; e.g. Human spells are all tier 1, so tier 0 holds nothing and
    /// tiers 1 through 4 each hold all five spells.
    /// </summary>
    static TiersSetup()
	{
        SpellTiers = new Dictionary<Race, List<SpellKind>[]>();
        foreach (Race race in System.Enum.GetValues(typeof(Race)))
        {
            if (Spells.ContainsKey(race))
            {
                SpellTiers[race] = new List<SpellKind>[5];
                for (int i = 0; i <= 4; i++)
                {
                    SpellTiers[race][i] = GetSpellsRaw(race, i);
                }
            }
        }

        MonsterTiers = new Dictionary<Race, List<MonsterKind>[]>();
        foreach (Race race in System.Enum.GetValues(typeof(Race)))
        {
            if (Monsters.ContainsKey(race))
            {
                MonsterTiers[race] = new List<MonsterKind>[5];
                for (int i = 0; i <= 4; i++)
                {
                    MonsterTiers[race][i] = GetMonstersRaw(race, i);
                }
            }
        }
	}

    /// <summary>
    /// Indexing Spells[race] throws KeyNotFoundException for a race with no entry, such as Nature
    /// here; within a race, tiers come out in the dictionary's enumeration order.
    /// </summary>
    public static List<SpellKind> GetSpellsRaw(Race race, int maxTier = int.MaxValue)
    {
        List<SpellKind> spellKinds = new List<SpellKind>();
        foreach (var pair in Spells[race])
        {
            if (pair.Key <= maxTier)
            {
                foreach (var spellKind in pair.Value)
                {
                    spellKinds.Add(spellKind);
                }
            }
        }
        return spellKinds;
    }

    public static IEnumerable<SpellKind> GetSpells(Race race, int maxTier = int.MaxValue)
    {
        // Only maxTier 0 to 4 reach the cache; any other value, including the default
        // int.MaxValue, returns a new empty list. A hit returns the same list object on every
        // call.
        if (SpellTiers.ContainsKey(race) && SpellTiers[race].Length > maxTier)
        {
            return SpellTiers[race][maxTier];
        }
        return new List<SpellKind>();
    }

    public static List<MonsterKind> GetMonstersRaw(Race race, int maxTier = int.MaxValue)
    {
        List<MonsterKind> unitKinds = new List<MonsterKind>();
        foreach (var pair in Monsters[race])
        {
            if (pair.Key <= maxTier)
            {
                foreach (var unitKind in pair.Value)
                {
                    unitKinds.Add(unitKind);
                }
            }
        }
        return unitKinds;
    }

    public static IEnumerable<MonsterKind> GetMonsters(Race race, int maxTier = int.MaxValue)
    {
        // Same range rule as GetSpells; a miss returns an empty LinkedList.
        if (MonsterTiers.ContainsKey(race) && MonsterTiers[race].Length > maxTier)
        {
            return MonsterTiers[race][maxTier];
        }
        return new LinkedList<MonsterKind>();
    }

	/// <summary>
	/// Returns the first tier whose list contains the kind, and 0 when none does, which looks the
	/// same as a real tier-0 entry; a race missing from Monsters throws.
	/// </summary>
	public static int GetMonsterTier(Race race, MonsterKind monsterKind)
	{
		foreach (var pair in Monsters[race]) {
			if (pair.Value.Contains(monsterKind))
			{
				return pair.Key;
			}
		}
		return 0;
	}

	internal static int GetSpellTier(Race race, SpellKind spellKind)
	{
		foreach (var pair in Spells[race]) {
			if (pair.Value.Contains(spellKind))
			{
				return pair.Key;
			}
		}
		return 0;
	}
}
