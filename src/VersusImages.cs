/*
 * Chooses and shows character portraits for a versus screen. Each MonsterTextureAlternative holds
 * a main and an optional alternative texture. The static class looks up a set per kind and image
 * kind through PrefabLibrary, falls back once to a partner kind from a two-way replacement table
 * when none exists, and randomly picks main or alternative. For a pair of portraits it keeps the
 * two sides from looking identical: matching kinds switch the right side to its partner, and the
 * same character gets opposite texture choices.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[Serializable]
public class MonsterTextureAlternative
{
    public MonsterKind monsterKind;
    public UnityEngine.Texture2D main;
    [UnityEngine.SerializeField]
    internal UnityEngine.Texture2D alternative;


    internal UnityEngine.Texture GetCharTexture(bool takeOriginal)
    {
        // With no alternative assigned, main is returned whatever the flag says.
        if (takeOriginal || alternative == null) {
            return main;
        }
        return alternative;
    }
}

public static class VersusImages
{
    /// <summary>
    /// Built once in the static constructor and read only afterwards.
    /// </summary>
    private static readonly Dictionary<MonsterKind, MonsterKind> persReplacement;

    static VersusImages()
    {
        var replace = new Dictionary<MonsterKind, MonsterKind>
        {
            {MonsterKind.AlienHero, MonsterKind.AlienHeroEnemy},

            {MonsterKind.SteamHero, MonsterKind.SteamHeroEnemy},

            {MonsterKind.Atara, MonsterKind.Elf},
            {MonsterKind.ElfArcher, MonsterKind.ElfArcherBoss},

            {MonsterKind.Ent, MonsterKind.EntBoss},
            {MonsterKind.EntSmall, MonsterKind.EntBoss},

            {MonsterKind.Scorpion, MonsterKind.ScorpionBoss},
            {MonsterKind.ScorpionSmall, MonsterKind.ScorpionBoss},

            {MonsterKind.Mastadont, MonsterKind.MastadontSmall},
            {MonsterKind.MastadontSmall, MonsterKind.MastadontBoss},
        };

        // Each pair is added both ways, and a kind already present keeps its first mapping. Taken
        // in the written order, MastadontSmall keeps Mastadont, MastadontBoss maps to
        // MastadontSmall, and EntBoss maps to Ent, not EntSmall.
        var reverse = new Dictionary<MonsterKind, MonsterKind>();
        foreach (var kv in replace)
        {
            if (!reverse.ContainsKey(kv.Key))
            {
                reverse.Add(kv.Key, kv.Value);
            }

            if (!reverse.ContainsKey(kv.Value))
            {
                reverse.Add(kv.Value, kv.Key);
            }
        }

        persReplacement = reverse;
    }

    private static bool IsSameChar(MonsterKind mon1, MonsterKind mon2)
    {
        if (mon1 == mon2)
        {
           return true;
        }

        MonsterKind secondPers;
        // Only one step through mon2's partner is checked, not a chain of replacements.
        if (persReplacement.TryGetValue(mon2, out secondPers))
        {
           return mon1 == secondPers;
        }

        return false;
    }

    private static bool SetTexture(UITexture holder, MonsterTextureAlternative textureSet, bool takeOriginal)
    {
        if (textureSet != null)
        {
            // MakePixelPerfect sizes the widget to the chosen texture before it is shown.
            holder.mainTexture = textureSet.GetCharTexture(takeOriginal);
            holder.MakePixelPerfect();
            NGUITools.SetActive(holder.gameObject, true);
            return true;
        }
        else
        {
            // A null set hides the holder and reports false, which SetSingleTexture uses to hide
            // its corner object.
            NGUITools.SetActive(holder.gameObject, false);
        }

        return false;
    }

    /// <summary>
    /// monsterKind is passed by ref because the lookup may swap in a partner kind, so the caller
    /// sees the kind actually shown.
    /// </summary>
    public static void SetTexture(UITexture holder, ref MonsterKind monsterKind, VersusImageKind versusImageKind)
    {
        MonsterTextureAlternative textureSet = GetTextureSet(ref monsterKind, versusImageKind);
        SetRandomTexture(holder, textureSet);
    }

    private static MonsterTextureAlternative GetTextureSet(ref MonsterKind monsterKind, VersusImageKind versusKind)
    {
        MonsterTextureAlternative textureSet = PrefabLibrary.GetVersusImage(monsterKind, versusKind);
        if (textureSet == null)
        {
            // Falls back a single step; if the partner also has no image, null is returned but
            // monsterKind has already been changed to the partner.
            if (GetAlternative(ref monsterKind))
            {
                textureSet = PrefabLibrary.GetVersusImage(monsterKind, versusKind);
            }
        }

        return textureSet;
    }

    public static bool GetAlternative(ref MonsterKind monsterKind)
    {
        MonsterKind kind;
        if (persReplacement.TryGetValue(monsterKind, out kind))
        {
          monsterKind = kind;
           return true;
        }

        return false;
    }

    private static void SetRandomTexture(UITexture leftTexture, MonsterTextureAlternative texture)
    {
        // The integer Range excludes its upper bound, giving 0 or 1, so main and alternative are
        // equally likely.
        bool original = Random.Range(0, 2) < 1;
        SetTexture(leftTexture, texture, original);
    }

    public static void SetTextures(UITexture leftTexture, UITexture rightTexture, ref MonsterKind leftPers, ref MonsterKind rightPers, VersusImageKind versusKind)
    {
        // With identical kinds, the right side switches to its partner when the table has one.
        if (leftPers == rightPers)
        {
            GetAlternative(ref rightPers);
        }

        var leftOriginal = Random.Range(0, 2) < 1;
        bool rightOriginal = leftOriginal;

        // For the same character, directly or through its partner, the right side takes the
        // opposite variant so the two portraits differ.
        if (IsSameChar(leftPers, rightPers))
        {
            rightOriginal = !rightOriginal;
        }
        else
        {
            rightOriginal = Random.Range(0, 2) < 1;
        }

        SetTexture(leftTexture, GetTextureSet(ref leftPers, versusKind), leftOriginal);
        SetTexture(rightTexture, GetTextureSet(ref rightPers, versusKind), rightOriginal);
    }

    public static MonsterKind GetRandomMonsterKind(VersusImageKind versusImageKind)
    {
        for (int timeout = 0; timeout < 100; timeout++)
        {
            // Tries up to 100 random kinds from 0 to 313; the result may be a partner kind, and
            // None is returned when every try fails.
            var monsterKind = (MonsterKind)Random.Range(0, 314);
            MonsterTextureAlternative textureSet = GetTextureSet(ref monsterKind, versusImageKind);

            if (textureSet != null)
            {
                return monsterKind;
            }
        }

        return MonsterKind.None;
    }

    public static void SetSingleTexture(UITexture leftTexture, MonsterKind leftPers, UnityEngine.GameObject leftCornerObject, VersusImageKind versusImageKind)
    {
        var original = Random.Range(0, 2) < 1;
        bool texSet = SetTexture(leftTexture, GetTextureSet(ref leftPers, versusImageKind), original);
        
        // With no texture, the decorative corner object is hidden as well.
        if (!texSet)
        {
            NGUITools.SetActive(leftCornerObject, false);
        }
    }
}
