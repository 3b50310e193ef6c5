/*
 * Chooses and adjusts Unity's quality level. At startup the level comes from the player's stored
 * choice or, when none is stored, from a hardware estimate based on fill rate and screen size.
 * During play, ManualStart resets two real-time measuring windows, and each ManualUpdate call
 * compares the measured frame rates with a low and a high limit to step the level down or up.
 * Every drop is recorded in Migrations, which blocks raising the level back to one it fell from.
 * All state is static, and SetQuality also re-runs the registered lossless filters after each
 * change.
 */
using System.Collections.Generic;
using UnityEngine;

public static class QualityDetection
{
    public const int QualityCount = 7;
    /// <summary>
    /// Integer division: 7 / 5 gives 1.
    /// </summary>
    public static int DelayScale = QualityCount / 5;

    public static readonly Quality MinQualityLevel;
    public static readonly Quality MaxQualityLevel;

    public static bool AllowAutotuning = true;

    public static bool Use2DMonsters
    {
        get
        {
            return IsAtmost(Quality.Low);
        }
    }

    static QualityDetection()
    {
        MinQualityLevel = Quality.Highest;
        MaxQualityLevel = Quality.Highest;
    }

    private static HashSet<Light> DisabledLights = new HashSet<Light>();
    private static Quality? PrevQuality = null;

    public const int DecreaseInterval = 5;
    public const int IncreaseInterval = 30;

    private static Color addLightning;
    private static Color originalAmbientLightning;


    public static bool IsAtmost(Quality q)
    {
        return false;
    }

    public static bool IsAtleast(Quality q)
    {
        return true;
    }

    public static int GetMaxFPS()
    {
        if (Session.GameType == GameType.Dev)
        {
            return 1000;
        }

        return 100;
    }

    static int HighFpsLimit() { return 45; }
    /// <summary>
    /// ManualUpdate only runs with autotuning on, so the low limit it uses is 30 fps.
    /// </summary>
    static int LowFpsLimit() { return IsAutotuneQuality() ? IncreaseInterval : 15; }

    public static int LoadQualityLevel()
    {
        // A stored "SelectedQualityLevel" wins; DetectQuality is only the default when no value is
        // stored, and the result is clamped to the allowed range.
        return Mathf.Clamp(PlayerPrefs.GetInt("SelectedQualityLevel", (int)DetectQuality()), (int)MinQualityLevel, (int)MaxQualityLevel);
    }

    public static bool IsAutotuneQuality()
    {
        return PlayerPrefs.GetInt("AutotuneQuality", 1) != 0;
    }

    public static void SetAutotuneQuality(bool autodetectQuality)
    {
        PlayerPrefs.SetInt("AutotuneQuality", autodetectQuality ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Applies the level, clamped to the allowed range, and re-checks the lossless filters. With
    /// overrideQuality the level is also kept as the player's choice.
    /// </summary>
    public static void SetQuality(int selectedQualityLevel, bool applyExpensiveChanges = false, bool overrideQuality = true)
    {
        int level = Mathf.Clamp(selectedQualityLevel, (int)MinQualityLevel, (int)MaxQualityLevel);
        if (overrideQuality)
        {
            PlayerPrefs.SetInt("SelectedQualityLevel", level);
            PlayerPrefs.Save();
        }
        QualitySettings.SetQualityLevel(level, applyExpensiveChanges);
        // Null entries are dropped first so CheckFilter is never called on them.
        QualityFilterLosslessList.RemoveAll(f => f == null);
        foreach (var filter in QualityFilterLosslessList)
        {
            filter.CheckFilter();
        }
    }

    /// <summary>
    /// Applies the stored or detected level without storing it.
    /// </summary>
    public static void AutoChooseQualityLevel()
    {
        SetQuality(LoadQualityLevel(), false, false);
    }

    /// <summary>
    /// Autotuning while a level is played: a level drops one step when the frame rate stayed
    /// under the low limit for DecreaseInterval seconds, and rises one step when it stayed above
    /// the high limit for IncreaseInterval seconds, unless it had to drop from there before.
    /// </summary>
    public static void ManualUpdate()
    {
        if (!AllowAutotuning || !IsAutotuneQuality())
        {
            return;
        }
        if (timerLow.IsEnded())
        {
            // Frames since the last low reset divided by the real seconds elapsed; the 0.001 floor
            // keeps the division defined when no time has passed.
            fpsLow = (Time.frameCount - lastLowFrameNumber) / Mathf.Max(0.001f, Time.realtimeSinceStartup - lastLowTime);
            if (fpsLow < LowFpsLimit() && GetLevel() > (int)MinQualityLevel)
            {
                // The level being left is recorded before dropping, so the increase check below
                // refuses to return to it. The high window restarts so an increase cannot follow
                // right after a drop.
                IncreaseMigration(GetQualityLevel());
                SetQuality(GetLevel() - 1, false, false);
                ResetHighTimer();
            }
            ResetLowTimer();
        }
        if (timerHigh.IsEnded())
        {
            // Divided by the fixed 30-second interval rather than by the measured time: 1500
            // frames give 50 fps.
            fpsHigh = (Time.frameCount - lastHighFrameNumber) / (float)IncreaseInterval;
            if (fpsHigh > HighFpsLimit() && GetLevel() < (int)MaxQualityLevel && !Migrations.ContainsKey((Quality)(GetLevel() + 1)))
            {
                increaseCount++;
                SetQuality(GetLevel() + 1, false, false);
            }
            ResetHighTimer();
        }
    }

    public static Quality DetectQuality()
    {
        var estimation = GetEstimation();
        var qualityWeights = new float[] { 0f, 25f, 75f, 105f, 150f, 200f, 400f };
        // The loop overwrites this start value for any estimation of at least 0, because the first
        // weight is 0; only a negative estimation keeps the screen-width default.
        int level = Screen.width > 1000 ? (int)Quality.Normal : (int)Quality.Low;

        for (int i = 0; i < qualityWeights.Length; ++i)
        {
            if (qualityWeights[i] > estimation)
            {
                break;
            }
            // Level becomes the index of the last weight not above the estimation: 100 passes 0,
            // 25 and 75, then stops at 105, giving 2; 500 gives 6.
            level = i;
        }

        return (Quality)Mathf.Clamp(level,
            (int)MinQualityLevel,
            (int)MaxQualityLevel);
    }

    public static float GetEstimation()
    {
        var shaderLevel = SystemInfo.graphicsShaderLevel;
        var pixelFill = SystemInfo.graphicsPixelFillrate;
        var memSize = SystemInfo.graphicsMemorySize;
        var processorCount = SystemInfo.processorCount;
        // A negative fill rate is treated as unknown and replaced by a guess from shader level,
        // CPU count and graphics memory. For example, shader level 30 gives 3000, four cores
        // double it to 6000, and 1024 MB doubles it again to 12000.
        if (pixelFill < 0)
        {
            if (shaderLevel < 10)
                pixelFill = 1000;
            else if (shaderLevel < 20)
                pixelFill = 1300;
            else if (shaderLevel < 30)
                pixelFill = 2000;
            else
                pixelFill = 3000;

            if (processorCount >= 6)
                pixelFill *= 3;
            else if (processorCount >= 3)
                pixelFill *= 2;

            if (memSize >= 512)
                pixelFill *= 2;
            else if (memSize <= 128)
                pixelFill /= 2;
        }

        var scaledWidth = Screen.width;
        var scaledHeight = Screen.height;

        // For 1920x1080: (2073600 + 120000) * 0.00003 = 65.808, so a fill rate of 12000 gives
        // 182.35, which becomes 273.5 after the 1.5 factor, and DetectQuality maps that to level
        // 5.
        var pixelCount = (scaledWidth * scaledHeight + 120000) * 0.00003f;

        var est = pixelFill / pixelCount;

        est *= 1.5f;

        return est;
    }

    private static void ClearQualityTimers()
    {
        lastDecreaseTime = Time.realtimeSinceStartup;
        lastIncreaseTime = Time.realtimeSinceStartup;

        Migrations.Clear();
    }

    static float lastDecreaseTime = 0;
    static float lastIncreaseTime = 0;
    static int increaseCount = 0;

    public static void ManualStart()
    {
        increaseCount = 0;
        ResetLowTimer();
        ResetHighTimer();
    }

    /// <summary>
    /// Counts drops per quality level left; a level present here cannot be re-entered by autotuning
    /// until the dictionary is cleared.
    /// </summary>
    static Dictionary<Quality, int> Migrations = new Dictionary<Quality, int>();

    static RealTimer timerLow;
    static RealTimer timerHigh;

    static int lastLowFrameNumber = 0;
    static int lastHighFrameNumber = 0;

    static float fpsLow = 0;
    static float fpsHigh = 0;

    static float lastLowTime = 0;
    static int skipCount = 0;

    static void ResetLowTimer()
    {
        lastLowFrameNumber = Time.frameCount;
        timerLow = new RealTimer(DecreaseInterval);
        lastLowTime = Time.realtimeSinceStartup;
    }

    static void ResetHighTimer()
    {
        lastHighFrameNumber = Time.frameCount;
        timerHigh = new RealTimer(IncreaseInterval);
    }

    private static void IncreaseMigration(Quality qualityLevel)
    {
        if (!Migrations.ContainsKey(qualityLevel))
            Migrations.Add(qualityLevel, 0);
        Migrations[qualityLevel]++;
    }

    public static List<Quality> GetAllowedQualityLevels()
    {
        var list = new List<Quality>();
        // Includes both ends, because the enum value is incremented up to and including
        // MaxQualityLevel.
        for (var currQuality = MinQualityLevel; currQuality <= MaxQualityLevel; ++currQuality)
        {
            list.Add(currQuality);
        }
        return list;
    }

    public static Quality GetQualityLevel()
    {
        return (Quality)GetLevel();
    }

    public static int GetLevel()
    {
        return Mathf.Clamp(UnityEngine.QualitySettings.GetQualityLevel(), (int)MinQualityLevel, (int)MaxQualityLevel);
    }

    public static void OnChangeScene()
    {
        // Per-scene lighting state is reset so nothing carries over into the new scene.
        DisabledLights.Clear();
        addLightning = Color.black;
        PrevQuality = null;
    }

    public static string Localize(Quality quality)
    {
        return Localization.Get(quality.ToString());
    }

    public static List<QualityFilterLossless> QualityFilterLosslessList = new List<QualityFilterLossless>();
}
