/*
 * Static registry of prefab configs and assets, keyed by kind: spells, buildings, monsters, damage
 * effects, dialog faces, popups, music, versus images and per-race rank icons. Add feeds lists of
 * PrefabConfig through AddRaw, which copies each entry into the shared tables after skipping nulls
 * and duplicates within one config. The Get methods read those tables and log when something is
 * missing. Registration accumulates across calls, while Clear and Purge empty parts of the tables.
 * Monster prefabs sit in fixed arrays indexed by the MonsterKind value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PrefabLibrary
{
    internal static Dictionary<SpellKind, SpellPrefabConfig> spells = new Dictionary<SpellKind, SpellPrefabConfig>();
    internal static Dictionary<BuildingKind, BuildingPrefabConfig> buildings = new Dictionary<BuildingKind, BuildingPrefabConfig>();
    
    //Monsters
    private static UnitPrefabConfig[] monsters = new UnitPrefabConfig[314];
    /// <summary>
    /// monsters, monsters2D and monsters3D each have 314 slots indexed by (int)MonsterKind, so a
    /// kind whose value is 314 or more cannot be stored or looked up without an index error.
    /// </summary>
    private static UnitPrefabConfig[] monsters2D = new UnitPrefabConfig[314];
    private static UnitPrefabConfig[] monsters3D = new UnitPrefabConfig[314];

    internal static Dictionary<DamageEffect, DamageEffectPrefab> damageEffects = new Dictionary<DamageEffect, DamageEffectPrefab>();
    internal static Dictionary<string, Texture2D> dialogFaces = new Dictionary<string, Texture2D>();
    internal static Dictionary<Type, IngamePopup> popups = new Dictionary<Type, IngamePopup>();
    internal static Dictionary<MusicTrackKind, MusicConfig> musics = new Dictionary<MusicTrackKind, MusicConfig>();

    /// <summary>
    /// Two dictionaries, indexed by (int)VersusImageKind, holding the Big and Small images per
    /// monster kind.
    /// </summary>
    internal static Dictionary<MonsterKind, MonsterTextureAlternative>[] versusImages = {new Dictionary<MonsterKind, MonsterTextureAlternative>(),
                                                                                        new Dictionary<MonsterKind, MonsterTextureAlternative>()};
    /// <summary>
    /// Null until a config with rank icons is added; once set they never hold an empty list,
    /// because AddRaw only replaces them with a non-empty one.
    /// </summary>
    private static List<Texture2D> humanRanks;
    private static List<Texture2D> natureRanks;
    

	

	static void CheckComponent<T>(GameObject go) where T : MonoBehaviour
	{
	}

    
	

	static void CheckNetworkView(GameObject go)
	{
	}


    public static Texture2D GetFace(string faceId)
    {
        // Faces are keyed by the texture's name, as AddRaw stores them.
        if (!dialogFaces.ContainsKey(faceId))
        {
            Debug.LogError("Cannot find face " + faceId);
            return null;
        }
        return dialogFaces[faceId];
    }

    public static Texture2D GetRankIcon(Race race, int level)
    {
        // Four levels share one icon: levels 1-4 give index 0 and levels 5-8 give 1, and a level
        // past the last icon gets the last one; e.g. level 13 with three icons gives index 3,
        // clamped to icon 2.
        int index = (level - 1) / 4;
        switch (race)
        {
            case Race.Human:
                if (humanRanks == null)
                {
                    Debug.LogError("No rank icons found for Race:" + race + " Level: " + level);
                    return null;
                }
                if (humanRanks.Count > index)
                {
                    return humanRanks[index];
                }
                return humanRanks[humanRanks.Count - 1];
            case Race.Nature:
                if (natureRanks == null)
                {
                    Debug.LogError("No rank icons found for Race:" + race + " Level: " + level);
                    return null;
                }
                if (natureRanks.Count > index)
                {
                    return natureRanks[index];
                }
                return natureRanks[natureRanks.Count - 1];
        }
        // Only Human and Nature have rank icons; any other race reaches this point.
        Debug.LogError("Wrong race for rank icon: Race:" + race + " Level: " + level);
        return null;
    }

    public static IngamePopup GetPopup(Type type)
    {
        IngamePopup result;
        // Popups are keyed by their exact runtime type, so a lookup by a base class finds nothing.
        if (popups.TryGetValue(type, out result))
        {
            return result;
        }
        Debug.LogError("Cannot find popup from " + popups.Count + ": " + type);
        return null;
    }

    public static SpellPrefabConfig GetSpellPrefabConfig(SpellKind spellKind, bool assert = true)
    {
        SpellPrefabConfig res;
        // An entry stored with a null value counts as missing; assert only controls the error log,
        // and the result is null either way.
        if (spells.TryGetValue(spellKind, out res) && res != null)
        {
            return res;
        }
        if (assert)
        {
            Debug.LogError(String.Format("Cannot find spell {0} prefab", spellKind));
        }
        return null;
    }

    public static SpellConfig GetSpellConfig(SpellKind spellKind)
    {
        return SpellsSetup.GetSpellConfig(spellKind); 
    }

    public static BuildingPrefabConfig GetBuildingPrefabConfig(BuildingKind buildingKind)
    {
        BuildingPrefabConfig res;
        if (buildings.TryGetValue(buildingKind, out res))
        {
            return buildings[buildingKind];
        }
        Debug.LogError(String.Format("Cannot find building {0} prefab", buildingKind));
        return null;
    }

    internal static UnitPrefabConfig GetMonsterPrefabConfig(MonsterKind monsterKind, bool assert = true)
    {
        UnitPrefabConfig result = null;
        // Lookup order is the 2D array first when QualityDetection.Use2DMonsters is set, then
        // monsters, then monsters3D; the first non-null slot wins.
        if (QualityDetection.Use2DMonsters)
        {
            result = monsters2D[(int)monsterKind];
            if (result != null)
            {
                return result;
            }
        }

        result = monsters[(int)monsterKind];
        if (result != null)
        {
            return result;
        }
 
		result = monsters3D[(int)monsterKind];
		if (result != null)
		{
			return result;
		}
        
        if (assert)
        {
            Debug.LogError(String.Format("Cannot find monster {0} prefab", monsterKind));
        }
        return null;
    }

    internal static DamageEffectPrefab GetDamageEffectPrefab(DamageEffect damageEffect)
    {
        DamageEffectPrefab result;
        if (damageEffects.TryGetValue(damageEffect, out result))
        {
            return result;
        }
        // A missing damage effect is logged as plain info, not as an error.
        Debug.Log(String.Format("Cannot find damage effects {0} prefab", damageEffect));
        return null;
    }

    /// <summary>
    /// Registers the configs in list order; where more than one config has the same key, the later
    /// one overwrites.
    /// </summary>
    public static void Add(List<PrefabConfig> list)
    {
        ClearIfNeeded();
        AddRaw(list);
    }

    private static void ClearIfNeeded()
    {
    }

    private static void AddRaw(List<PrefabConfig> list)
    {
        foreach (var prefabConfig in list)
        {
            // These sets are rebuilt for each config, so duplicates are caught only inside one
            // config; across configs, the later config replaces the table entry.
            HashSet<SpellKind> spellKinds = new HashSet<SpellKind>();
            HashSet<BuildingKind> buildingKinds = new HashSet<BuildingKind>();
            Dictionary<MonsterKind, UnitPrefabConfig> monsterKinds = new Dictionary<MonsterKind, UnitPrefabConfig>();
            Dictionary<MonsterKind, UnitPrefabConfig> monster3DKinds = new Dictionary<MonsterKind, UnitPrefabConfig>();
            HashSet<DamageEffect> damageEffectSet = new HashSet<DamageEffect>();

            foreach (var spellPrefabConfig in prefabConfig.Spells)
            {
                if (spellPrefabConfig != null)
                {
                    // Within one config the first spell of a kind wins, and later ones are only
                    // logged.
                    if (spellKinds.Contains(spellPrefabConfig.SpellKind))
                    {
                        Debug.Log("Spell already exists " + spellPrefabConfig.name + " " + spellPrefabConfig.SpellKind);
                    }
                    else
                    {
                        spellKinds.Add(spellPrefabConfig.SpellKind);
                        spells[spellPrefabConfig.SpellKind] = spellPrefabConfig;
                        Spell spell = spellPrefabConfig.GetComponent<Spell>();
                        if (spell != null)
                        {
                            spell.prefabConfig = spellPrefabConfig;
                        }
                        else
                        {
                            Debug.LogError("No Spell in " + spellPrefabConfig);
                        }
                    }
                }
            }

            foreach (var buildingPrefabConfig in prefabConfig.Buildings)
            {
                if (buildingPrefabConfig == null)
                {
                    Debug.Log("Null building in " + prefabConfig);
                    continue;
                }
                if (buildingKinds.Contains(buildingPrefabConfig.BuildingKind))
                {
                    Debug.Log("Building already exists " + buildingPrefabConfig.name + " " + buildingPrefabConfig.BuildingKind + " in " + prefabConfig);
                    continue;
                }
                buildingKinds.Add(buildingPrefabConfig.BuildingKind);
                buildings[buildingPrefabConfig.BuildingKind] = buildingPrefabConfig;
                CheckComponent<Building>(buildingPrefabConfig.gameObject);
                CheckComponent<Attackable>(buildingPrefabConfig.gameObject);
                CheckComponent<GraphTraveler>(buildingPrefabConfig.gameObject);
                CheckComponent<HealthBar>(buildingPrefabConfig.gameObject);
                CheckNetworkView(buildingPrefabConfig.gameObject);
            }

            foreach (var unitPrefabConfig in prefabConfig.Monsters)
            {
                if (unitPrefabConfig != null)
                {
                    if (monsterKinds.ContainsKey(unitPrefabConfig.MonsterKind))
                    {
                        Debug.LogError("Duplicated " + unitPrefabConfig.MonsterKind + " " + unitPrefabConfig.name + " vs " + monsterKinds[unitPrefabConfig.MonsterKind]);
                        continue;
                    }
                    monsterKinds.Add(unitPrefabConfig.MonsterKind, unitPrefabConfig);

                    // The general monsters array; the 3D list below fills monsters3D, which
                    // GetMonsterPrefabConfig checks after this one.
                    monsters[(int)unitPrefabConfig.MonsterKind] = unitPrefabConfig;
                    CheckMonster(unitPrefabConfig);
                }
                else
                {
                    // A null monster entry is logged as an error, while null spells are skipped
                    // silently and null buildings are logged as info.
                    Debug.LogError(prefabConfig + " No Monster prefab in level + " + Application.loadedLevel);
                }
            }

            foreach (var unitPrefabConfig in prefabConfig.Monsters3D)
            {
                if (unitPrefabConfig != null)
                {
					if (monster3DKinds.ContainsKey(unitPrefabConfig.MonsterKind))
					{
						Debug.LogError("Duplicated " + unitPrefabConfig.MonsterKind + " in 2D " + unitPrefabConfig.name + " vs " + monster3DKinds[unitPrefabConfig.MonsterKind]);
						continue;
					}
					monster3DKinds.Add(unitPrefabConfig.MonsterKind, unitPrefabConfig);

					monsters3D[(int)unitPrefabConfig.MonsterKind] = unitPrefabConfig;
					CheckMonster(unitPrefabConfig);
                }
                else
                {
                    Debug.LogError(prefabConfig + " No Monster prefab in level + " + Application.loadedLevel);
                }
            }

            // Like other lists, null damage effect entries are skipped.
            foreach (var damageEffectPrefab in prefabConfig.DamageEffects)
            {
                if (damageEffectPrefab == null)
                {
                    continue;
                }
                if (damageEffectSet.Contains(damageEffectPrefab.DamageEffect))
                {
                    Debug.Log("Damage effect already exists " + damageEffectPrefab.name + " " + damageEffectPrefab.DamageEffect);
                }
                else
                {
                    damageEffectSet.Add(damageEffectPrefab.DamageEffect);
                    damageEffects[damageEffectPrefab.DamageEffect] = damageEffectPrefab;
                }
            }
            foreach (var musicTrack in prefabConfig.MusicTracks)
            {
                if (musicTrack != null)
                {
                    AddMusic(musicTrack);
                }
            }

            foreach (var icon in prefabConfig.DialogFaces)
            {
                if (icon != null)
                {
                    // A face with the same name from a later config replaces the earlier one.
                    dialogFaces[icon.name] = icon;
                }
            }
            // Replaced, not appended, by each config that has rank icons, so only the last such
            // config's rank icons survive.
            List<Texture2D> newHumanRanks = new List<Texture2D>();
            foreach (var humanRank in prefabConfig.HumanRanks)
            {
                newHumanRanks.Add(humanRank);
            }
            if (newHumanRanks.Count > 0)
            {
                humanRanks = newHumanRanks;
            }
            List<Texture2D> newNatureRanks = new List<Texture2D>();
            foreach (var natureRank in prefabConfig.NatureRanks)
            {
                newNatureRanks.Add(natureRank);
            }
            if (newNatureRanks.Count > 0)
            {
                natureRanks = newNatureRanks;
            }
            
            foreach (var popup in prefabConfig.Popups)
            {
                if (popup == null)
                {
                    continue;
                }
                // A later popup of the same concrete type replaces an earlier one.
                popups[popup.GetType()] = popup;
            }
            foreach (var versusImage in prefabConfig.VersusImages)
            {
                if (versusImage == null)
                {
                    Debug.LogError("Null big versus image in " + prefabConfig);
                    continue;
                }
                // Keyed by the image's monsterKind; a later image for the same monster replaces
                // the earlier one.
                versusImages[(int)VersusImageKind.Big][versusImage.monsterKind] = versusImage;
            }
            foreach (var versusImage in prefabConfig.SmallVersusImages)
            {
                if (versusImage == null)
                {
                    Debug.LogError("Null small versus image in " + prefabConfig);
                    continue;
                }
                versusImages[(int)VersusImageKind.Small][versusImage.monsterKind] = versusImage;
            }
        }
    }

    /// <summary>
    /// Changes the prefab object itself: its AbstractAI is disabled and its Animator's root motion
    /// is turned off, and either component may be absent.
    /// </summary>
    public static void CheckMonster(UnitPrefabConfig x)
    {
        CheckNetworkView(x.gameObject);
        CheckComponent<Monster>(x.gameObject);
        CheckComponent<Attackable>(x.gameObject);
        CheckComponent<GraphTraveler>(x.gameObject);
        CheckComponent<HealthBar>(x.gameObject);
        CheckComponent<MobAnimator>(x.gameObject);
        AbstractAI ai = x.GetComponent<AbstractAI>();
        if (ai != null)
        {
            ai.enabled = false;
        }
        Animator a = x.GetComponent<Animator>();
        if (a != null)
        {
            a.applyRootMotion = false;
        }
    }

    public static void AddMusic(MusicConfig musicConfig)
    {
        // One config per track kind; a later one replaces the earlier.
        musics[musicConfig.TrackKind] = musicConfig;
    }

    public static bool ContainsMonster(MonsterKind monsterKind)
    {
        // True if any of the three monster arrays holds the kind.
        return monsters[(int)monsterKind] != null || monsters2D[(int)monsterKind] != null || monsters3D[(int)monsterKind] != null;
    }

    /// <summary>
    /// Empties every table except music and the human and nature rank icons, which stay until
    /// replaced.
    /// </summary>
    public static void Clear()
    {
        spells.Clear();
        buildings.Clear();
        for (int i = 0; i < monsters.Length; i++)
        {
            monsters[i] = null;
            monsters2D[i] = null;
			monsters3D[i] = null;
        }
        damageEffects.Clear();
        dialogFaces.Clear();
        popups.Clear();
        for (int i = 0; i < versusImages.Length; i++)
        {
            versusImages[i].Clear();
        }
    }

    /// <summary>
    /// Lighter than Clear: drops monsters, popups and versus images, but keeps spells, buildings,
    /// damage effects, dialog faces, music and rank icons.
    /// </summary>
    public static void Purge()
    {
        Debug.Log("!!!!!!!!! PrefabLibrary.Purge");
        for (int i = 0; i < monsters.Length; i++)
        {
            monsters[i] = null;
            monsters2D[i] = null;
			monsters3D[i] = null;
        }
        popups.Clear();
        for (int i = 0; i < versusImages.Length; i++)
        {
            versusImages[i].Clear();
        }
    }

    public static MonsterTextureAlternative GetVersusImage(MonsterKind monsterKind, VersusImageKind versusKind)
    {
        MonsterTextureAlternative res;
        // A missing entry gives null without any log, unlike the other getters.
        if (versusImages[(int)versusKind].TryGetValue(monsterKind, out res))
        {
            return res;
        }
        return null;
    }

    /// <summary>
    /// Configs from plist go in first, then pc, so pc wins when both define the same key; a null
    /// plist is skipped, but pc must not be null.
    /// </summary>
    public static void Add(PrefabConfigList plist, List<PrefabConfig> pc)
    {
        ClearIfNeeded();
        if (plist != null)
        {
            AddRaw(plist.PrefabConfigs);
        }
        AddRaw(pc);
    }
}
