/*
 * Decides which Unity scenes go into a build and how they are grouped, driven by BuildFlags bits
 * and, for the instant set, by the target platform. GetInstantScenesSet builds the ordered list of
 * scenes loaded up front. GetInstantScenesPack wraps that list in one Pack.Instant ScenesPack, and
 * GetFirstStreamedLevel finds the stub's index in the same list. GetCachedLevels lazily yields the
 * individually addressed packs, whose make-up shifts with the Demo, Minimal and HideStarring
 * flags. OtherPacks and InstantScenes are null until Init runs, and SetBrokenUrl fills a static
 * set that Init never resets.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BuildSetup
{
    /// <summary>
    /// Collects every URL passed to SetBrokenUrl. As a HashSet it keeps one copy of a repeated URL,
    /// and Init leaves it untouched, so entries build up across Init calls.
    /// </summary>
    public static HashSet<string> brokenUrls = new HashSet<string>();

    /// <summary>
    ///     Levels always streamed, can not be disabled
    /// </summary>
    public static Dictionary<string, long> GetInstantScenesSize(
        BuildFlags flags)
    {
        // Returns a new dictionary on each call, mapping scene names to fixed long values. With
        // HideComix clear it holds ten entries: Loader, InitialComix1 through InitialComix8, and
        // ResourceLoadStub. With HideComix set it holds only Loader and ResourceLoadStub, and
        // Loader carries a different value than in the first branch. Unlike GetInstantScenesSet,
        // this method takes no platform and never lists LogoScene, so ResourceLoadStub is present
        // in both branches.
        if ((flags & BuildFlags.HideComix) == 0)
        {
            var instantScenes = new Dictionary<string, long>();
            instantScenes.Add("Loader", 3565158);

            instantScenes.Add("InitialComix1", 943718);
            instantScenes.Add("InitialComix2", 524288);
            instantScenes.Add("InitialComix3", 629145);
            instantScenes.Add("InitialComix4", 1572864);
            instantScenes.Add("InitialComix5", 524288);
            instantScenes.Add("InitialComix6", 734003);
            instantScenes.Add("InitialComix7", 1153433);
            instantScenes.Add("InitialComix8", 419430);

            instantScenes.Add("ResourceLoadStub", 1572864);
            return instantScenes;
        }
        else
        {
            var instantScenes = new Dictionary<string, long>();
            instantScenes.Add("Loader", 2726297);
            instantScenes.Add("ResourceLoadStub", 1572864);
            return instantScenes;
        }
    }

    /// <summary>
    /// Returns the position of ResourceLoadStub in the instant list, which is the number of instant
    /// scenes ahead of it. WebPlayer is passed, so the stub is always appended last and the loop
    /// finds it. Example: ShowLogo set and HideComix clear gives LogoScene, Loader, InitialComix1
    /// to InitialComix8, then ResourceLoadStub, so the result is 10. HideComix set and ShowLogo
    /// clear gives Loader, ResourceLoadStub, so the result is 1.
    /// </summary>
    public static int GetFirstStreamedLevel(BuildFlags flags)
    {
        var instantScenes = GetInstantScenesSet(flags, BuildTargetGroupDaldeRio.WebPlayer);
        for (var i = 0; i < instantScenes.Count; ++i)
        {
            if (instantScenes[i].Key == "ResourceLoadStub")
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Builds a fresh pack on every call and copies the scenes in list order. The pack therefore
    /// keeps LogoScene (when present), Loader, the comix scenes and the stub in the same sequence
    /// as GetInstantScenesSet.
    /// </summary>
    public static ScenesPack GetInstantScenesPack(BuildFlags flags, BuildTargetGroupDaldeRio platform)
    {
        var pack = new ScenesPack(Pack.Instant, true);
        foreach (var scene in GetInstantScenesSet(flags, platform))
        {
            pack.Add(scene.Key, scene.Value);
        }
        return pack;
    }

    /// <summary>
    /// Builds the ordered name/path pairs loaded before anything streamed. The order is fixed:
    /// LogoScene only when ShowLogo is set, then Loader always, then InitialComix1 to InitialComix8
    /// unless HideComix is set, then ResourceLoadStub only for WebPlayer. GetFirstStreamedLevel
    /// returns the stub's index in this list, so inserting a scene ahead of the stub shifts that
    /// result. With no flags and a non-WebPlayer platform the list has nine entries.
    /// </summary>
    public static List<KeyValuePair<string, string>> GetInstantScenesSet(
        BuildFlags flags,
        BuildTargetGroupDaldeRio platform)
    {
        var instantScenes = new List<KeyValuePair<string, string>>();

        if ((flags & BuildFlags.ShowLogo) != 0)
        {
            instantScenes.Add(new KeyValuePair<string, string>("LogoScene", "Assets/Scenes/System/LogoScene/LogoScene.unity"));
        }

        instantScenes.Add(new KeyValuePair<string, string>("Loader", "Assets/Scenes/System/Loader/Loader.unity"));
        if ((flags & BuildFlags.HideComix) == 0)
        {
            instantScenes.Add(new KeyValuePair<string, string>("InitialComix1", "Assets/Scenes/System/Loader/InitialComix1.unity"));
            instantScenes.Add(new KeyValuePair<string, string>("InitialComix2", "Assets/Scenes/System/Loader/InitialComix2.unity"));
            instantScenes.Add(new KeyValuePair<string, string>("InitialComix3", "Assets/Scenes/System/Loader/InitialComix3.unity"));
            instantScenes.Add(new KeyValuePair<string, string>("InitialComix4", "Assets/Scenes/System/Loader/InitialComix4.unity"));
            instantScenes.Add(new KeyValuePair<string, string>("InitialComix5", "Assets/Scenes/System/Loader/InitialComix5.unity"));
            instantScenes.Add(new KeyValuePair<string, string>("InitialComix6", "Assets/Scenes/System/Loader/InitialComix6.unity"));
            instantScenes.Add(new KeyValuePair<string, string>("InitialComix7", "Assets/Scenes/System/Loader/InitialComix7.unity"));
            instantScenes.Add(new KeyValuePair<string, string>("InitialComix8", "Assets/Scenes/System/Loader/InitialComix8.unity"));
        }

        // Other platforms get no stub, so their list ends with Loader or InitialComix8.
        if (platform == BuildTargetGroupDaldeRio.WebPlayer)
        {
            // To preload atlases
            instantScenes.Add(new KeyValuePair<string, string>("ResourceLoadStub", "Assets/Scenes/System/MainMenu/ResourceLoadStub.unity"));
        }
        return instantScenes;
    }

    /// <summary>
    ///     All each individually addressed packs that could potentially be removed from
    /// webgl package / not included into application
    /// </summary>
    public static IEnumerable<ScenesPack> GetCachedLevels(BuildFlags flags)
    {
        // As an iterator, this body starts on the first MoveNext, not at the call. The flags value
        // is captured at the call. Each new enumeration reruns the body and builds new ScenesPack
        // objects, and each pack is created only when the caller advances to it. titers is true
        // when HideStarring is clear.
        var demo = (flags & BuildFlags.Demo) != 0;
        var minimal = (flags & BuildFlags.Minimal) != 0;
        var titers = (flags & BuildFlags.HideStarring) == 0;

        // Seven packs come first in every configuration, in this order: MainMenu,
        // MainMenuAdditive, level01comix, level01, level02, UpgradeScreen, level03. The boolean
        // passed to ScenesPack is true for the first four and false for the last three.
        var mainMenu = new ScenesPack(Pack.MainMenu, true);
        mainMenu.Add("MainMenu", "Assets/Scenes/System/MainMenu/MainMenu.unity");
        mainMenu.Add("Loading", "Assets/Scenes/System/MainMenu/Loading.unity");
        yield return mainMenu;

        var mainMenuAdditive = new ScenesPack(Pack.MainMenuAdditive, true);
        mainMenuAdditive.Add("MainMenuAdditive", "Assets/Scenes/System/MainMenu/MainMenuAdditive.unity");
        yield return mainMenuAdditive;

        var level01comix = new ScenesPack(Pack.level01comix, true);
        level01comix.Add("level01comix", "Assets/Scenes/Human Campaign/level01/Comix/level01comix.unity");
        yield return level01comix;

        var level01 = new ScenesPack(Pack.level01, true);
        level01.Add("level01", "Assets/Scenes/Human Campaign/level01/level01.unity");
        yield return level01;

        var level02 = new ScenesPack(Pack.level02, false);
        level02.Add("level02", "Assets/Scenes/Human Campaign/level02/level02.unity");
        yield return level02;

        var upgradeScreen = new ScenesPack(Pack.UpgradeScreen, false);
        upgradeScreen.Add("UpgradeScreen", "Assets/Scenes/System/UpgradeScreen/UpgradeScreen.unity");
        yield return upgradeScreen;

        var level03 = new ScenesPack(Pack.level03, false);
        level03.Add("level03", "Assets/Scenes/Human Campaign/level03/level03.unity");
        yield return level03;

        // Minimal builds put level04comix, level04, level05comix and level05 into one pack under
        // Pack.level04 and yield no HumanCampaign pack. Levels 06 to 24, the finish comix,
        // FinalScreen and the endless levels are then absent. Otherwise level04comix and level04
        // get separate packs, and everything from level05comix on goes into HumanCampaign.
        // Pack.level04 therefore names different contents depending on Minimal.
        if (minimal)
        {
            var level04 = new ScenesPack(Pack.level04, true);
            level04.Add("level04comix", "Assets/Scenes/Human Campaign/level04/Comix/level04comix.unity");
            level04.Add("level04", "Assets/Scenes/Human Campaign/level04/level04.unity");

            level04.Add("level05comix", "Assets/Scenes/Human Campaign/level05/Comix/level05comix.unity");
            level04.Add("level05", "Assets/Scenes/Human Campaign/level05/level05.unity");
            yield return level04;
        }
        else
        {
            var level04comix = new ScenesPack(Pack.level04comix, true);
            level04comix.Add("level04comix", "Assets/Scenes/Human Campaign/level04/Comix/level04comix.unity");
            yield return level04comix;

            var level04 = new ScenesPack(Pack.level04, true);
            level04.Add("level04", "Assets/Scenes/Human Campaign/level04/level04.unity");
            yield return level04;

            // Gathers all remaining human scenes, from level05comix through LevelEndless04,
            // including HumanFinishComix and FinalScreen, and yields them as one pack after all
            // are added.
            var HumanScenes = new ScenesPack(Pack.HumanCampaign, false);

            HumanScenes.Add("level05comix", "Assets/Scenes/Human Campaign/level05/Comix/level05comix.unity");
            HumanScenes.Add("level05", "Assets/Scenes/Human Campaign/level05/level05.unity");
            HumanScenes.Add("level06", "Assets/Scenes/Human Campaign/level06/level06.unity");
            HumanScenes.Add("level07", "Assets/Scenes/Human Campaign/level07/level07.unity");
            HumanScenes.Add("level08", "Assets/Scenes/Human Campaign/level08/level08.unity");
            HumanScenes.Add("level09", "Assets/Scenes/Human Campaign/level09/level09.unity");
            HumanScenes.Add("level10", "Assets/Scenes/Human Campaign/level10/level10.unity");
            HumanScenes.Add("level11", "Assets/Scenes/Human Campaign/level11/level11.unity");
            HumanScenes.Add("level12", "Assets/Scenes/Human Campaign/level12/level12.unity");
            HumanScenes.Add("level13", "Assets/Scenes/Human Campaign/level13/level13.unity");
            HumanScenes.Add("level14", "Assets/Scenes/Human Campaign/level14/level14.unity");
            HumanScenes.Add("level15", "Assets/Scenes/Human Campaign/level15/level15.unity");
            HumanScenes.Add("level16", "Assets/Scenes/Human Campaign/level16/level16.unity");
            HumanScenes.Add("level17", "Assets/Scenes/Human Campaign/level17/level17.unity");
            HumanScenes.Add("level18", "Assets/Scenes/Human Campaign/level18/level18.unity");
            HumanScenes.Add("level19", "Assets/Scenes/Human Campaign/level19/level19.unity");
            HumanScenes.Add("level20", "Assets/Scenes/Human Campaign/level20/level20.unity");

            HumanScenes.Add("level21comix", "Assets/Scenes/Human Campaign/level21/Comix/level21comix.unity");
            HumanScenes.Add("level21", "Assets/Scenes/Human Campaign/level21/level21.unity");
            HumanScenes.Add("level22", "Assets/Scenes/Human Campaign/level22/level22.unity");
            HumanScenes.Add("level23", "Assets/Scenes/Human Campaign/level23/level23.unity");
            HumanScenes.Add("level24", "Assets/Scenes/Human Campaign/level24/level24.unity");

            HumanScenes.Add("HumanFinishComix", "Assets/Scenes/Human Campaign/level24/Comix/HumanFinishComix.unity");
            HumanScenes.Add("FinalScreen", "Assets/Scenes/System/FinalScreen/FinalScreen.unity");


            HumanScenes.Add("LevelEndless01", "Assets/Scenes/Human Campaign/LevelEndless01/LevelEndless01.unity");
            HumanScenes.Add("LevelEndless02", "Assets/Scenes/Human Campaign/LevelEndless02/LevelEndless02.unity");
            HumanScenes.Add("LevelEndless03", "Assets/Scenes/Human Campaign/LevelEndless03/LevelEndless03.unity");
            HumanScenes.Add("LevelEndless04", "Assets/Scenes/Human Campaign/LevelEndless04/LevelEndless04.unity");
            yield return HumanScenes;
        }

        // The Network pack is yielded in every configuration. Besides the versus maps and
        // LoadingVersus, it carries the scenes stored under Assets/Scenes/Test.
        var networkScenes = new ScenesPack(Pack.Network, false);
        networkScenes.Add("LoadingVersus", "Assets/Scenes/System/MainMenu/LoadingVersus.unity");
        networkScenes.Add("AllYouNeed", "Assets/Scenes/Network/AllYouNeed.unity");
        networkScenes.Add("AllYouNeedGreen", "Assets/Scenes/Network/AllYouNeedGreen.unity");
        networkScenes.Add("AppleOfDiscord", "Assets/Scenes/Network/AppleOfDiscord.unity");
        networkScenes.Add("Small", "Assets/Scenes/Network/Small.unity");
        networkScenes.Add("Large", "Assets/Scenes/Network/Large.unity");
        networkScenes.Add("AlternativeWays", "Assets/Scenes/Network/AlternativeWays.unity");
        networkScenes.Add("Benchmark2", "Assets/Scenes/Test/Benchmark/Benchmark2.unity");
        networkScenes.Add("AllUnits", "Assets/Scenes/Test/AllUnits/AllUnits.unity");
        networkScenes.Add("BotWars2", "Assets/Scenes/Test/BotWars2/BotWars2.unity");
        networkScenes.Add("StabilityTest", "Assets/Scenes/Test/StabilityTest/StabilityTest.unity");
        networkScenes.Add("RamTest", "Assets/Scenes/Test/RamTest/RamTest.unity");

        yield return networkScenes;

        // Resulting pack counts: a Minimal build yields 9 packs, or 10 with Demo. A full build
        // yields 12, or 13 with Demo, because NatureCampaign is added only when Minimal is clear.
        if (demo)
        {
            var demoCampaign = new ScenesPack(Pack.DemoCampaign, false);
            demoCampaign.Add("demo01", "Assets/Scenes/DemoCampaign/demo01/demo01.unity");
            demoCampaign.Add("demo02", "Assets/Scenes/DemoCampaign/demo02/demo02.unity");
            demoCampaign.Add("demo03", "Assets/Scenes/DemoCampaign/demo03/demo03.unity");
            yield return demoCampaign;
        }
        if (!minimal)
        {
            var natureCampaign = new ScenesPack(Pack.NatureCampaign, false);
            natureCampaign.Add("nature01comix", "Assets/Scenes/NatureCampaign/nature01/Comix/nature01comix.unity");
            natureCampaign.Add("nature01", "Assets/Scenes/NatureCampaign/nature01/nature01.unity");
            natureCampaign.Add("nature02", "Assets/Scenes/NatureCampaign/nature02/nature02.unity");
            natureCampaign.Add("nature03", "Assets/Scenes/NatureCampaign/nature03/nature03.unity");
            natureCampaign.Add("nature04", "Assets/Scenes/NatureCampaign/nature04/nature04.unity");
            natureCampaign.Add("nature05", "Assets/Scenes/NatureCampaign/nature05/nature05.unity");
            natureCampaign.Add("nature06", "Assets/Scenes/NatureCampaign/nature06/nature06.unity");
            natureCampaign.Add("nature07", "Assets/Scenes/NatureCampaign/nature07/nature07.unity");
            natureCampaign.Add("nature08", "Assets/Scenes/NatureCampaign/nature08/nature08.unity");
            natureCampaign.Add("nature09", "Assets/Scenes/NatureCampaign/nature09/nature09.unity");
            natureCampaign.Add("nature10", "Assets/Scenes/NatureCampaign/nature10/nature10.unity");
            natureCampaign.Add("nature11", "Assets/Scenes/NatureCampaign/nature11/nature11.unity");
            natureCampaign.Add("nature12", "Assets/Scenes/NatureCampaign/nature12/nature12.unity");
            natureCampaign.Add("nature13", "Assets/Scenes/NatureCampaign/nature13/nature13.unity");
            natureCampaign.Add("nature14", "Assets/Scenes/NatureCampaign/nature14/nature14.unity");
            natureCampaign.Add("nature15", "Assets/Scenes/NatureCampaign/nature15/nature15.unity");
            natureCampaign.Add("nature16", "Assets/Scenes/NatureCampaign/nature16/nature16.unity");
            natureCampaign.Add("nature17", "Assets/Scenes/NatureCampaign/nature17/nature17.unity");
            natureCampaign.Add("nature18", "Assets/Scenes/NatureCampaign/nature18/nature18.unity");
            natureCampaign.Add("nature19", "Assets/Scenes/NatureCampaign/nature19/nature19.unity");
            natureCampaign.Add("nature20", "Assets/Scenes/NatureCampaign/nature20/nature20.unity");
            natureCampaign.Add("nature21", "Assets/Scenes/NatureCampaign/nature21/nature21.unity");
            natureCampaign.Add("nature22", "Assets/Scenes/NatureCampaign/nature22/nature22.unity");
            natureCampaign.Add("nature23", "Assets/Scenes/NatureCampaign/nature23/nature23.unity");
            natureCampaign.Add("nature24", "Assets/Scenes/NatureCampaign/nature24/nature24.unity");
            // StarringComixScene goes last in the nature pack and only when HideStarring is clear,
            // so Minimal builds never contain it.
            if (titers)
            {
                natureCampaign.Add("StarringComixScene", "Assets/Scenes/System/StarringComixScene.unity");
            }
            yield return natureCampaign;
        }

    }

    /// <summary>
    /// Replaces both static lists with new empty lists, discarding anything held before. Both are
    /// null until this runs, so it must come before any use of them.
    /// </summary>
    public static void Init()
    {
        OtherPacks = new List<ScenesPack>();
        InstantScenes = new List<KeyValuePair<string, string>>();
    }

    /// <summary>
    /// Logs on every call, including repeats, while the set stores each distinct URL once.
    /// </summary>
    public static void SetBrokenUrl(string url)
    {
        Debug.Log("Broken " + url);
        brokenUrls.Add(url);
    }

    /// <summary>
    /// Nothing in this class adds to these two lists; Init only sets them to empty lists.
    /// </summary>
    public static List<ScenesPack> OtherPacks;
    public static List<KeyValuePair<string, string>> InstantScenes;
}
