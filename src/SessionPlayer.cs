/*
 * Holds one player's save and the rules that change it. Data per campaign group lives in
 * SessionProgress under CurrentCampaignGroup and is reached through Progress and the shortcut
 * properties, so switching campaign or group changes which hero, unit and artifact data every
 * member reads. Gold, level completions and stars are kept per campaign or per level name instead.
 * Rewards flow from WinLevel through CompleteLevel, AddGold and AddExpUsingWisdom. Saving writes
 * JSON plus a checksum into PlayerPrefs and rotates backups, and loading checks the checksum and
 * then runs Check to repair campaign, hero and slot state.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's progress: gold and stars per campaign, completed and unlocked levels, the unlocks
/// and levels of buildings, units and spells, hero levels, skills and experience, artifacts and
/// offers shown. Saved as JSON in PlayerPrefs (with backups) and on the server.
/// </summary>
public class SessionPlayer
{
    /// <summary>
    /// Read: the key of a save's readable description; Write: the key of the saved data itself.
    /// </summary>
    public enum RWMode { Read, Write }

    /// <summary>
    /// Prefix of every PlayerPrefs key written here: the data itself, then ".hash" and
    /// ".description" suffixes, with backups under ".backupN".
    /// </summary>
    private const string SaveKey = "SessionPlayer";
    /// <summary>
    /// Holds the comma-separated backup suffixes. With ".next" appended, it holds a counter whose
    /// remainder by MaxBackups picks the next backup place.
    /// </summary>
    private const string BackupsKey = "SessionPlayerBackups";
    /// <summary>
    /// Backup places cycle through .backup0 to .backup4, so the sixth backup overwrites the oldest
    /// one.
    /// </summary>
    private const int MaxBackups = 5;
    public const int SaveFormat = 1;
    /// <summary>
    /// Places per artifact slot when the hero's BackpackSize entry is absent or 0.
    /// </summary>
    private const int DefaultSlotSize = 3;

    public string Name = "Player";
    public Race Race;
    public MonsterKind HeroMonster;
    public DifficultyLevel DifficultyLevel = DifficultyLevel.Normal;
    public Campaign CurrentCampaign;
    public CampaignGroup CurrentCampaignGroup;

    public Dictionary<CampaignGroup, SessionProgress> SessionProgress = new Dictionary<CampaignGroup, SessionProgress>();
    /// <summary>
    /// Gold per campaign; AddGold, WithdrawGold and ConsumeGold touch only the CurrentCampaign
    /// entry.
    /// </summary>
    public Dictionary<Campaign, pint> Gold = new Dictionary<Campaign, pint>();
    /// <summary>
    /// Highest difficulty each level (by name) was won at.
    /// </summary>
    public Dictionary<string, DifficultyLevel> CompletedLevels = new Dictionary<string, DifficultyLevel>();
    /// <summary>
    /// Wins per level name. They raise the enemy level in GetMonsterAddLevel, and ResetCampaign
    /// removes them.
    /// </summary>
    public Dictionary<string, int> LevelWins = new Dictionary<string, int>();
    /// <summary>
    /// An entry here is what ChangeCampaign and Check take as the campaign having been set up;
    /// removing it makes SetupForCampaign run again.
    /// </summary>
    public Dictionary<Campaign, CampaignProgress> CampaignsProgress = new Dictionary<Campaign, CampaignProgress>();
    public Dictionary<Campaign, int> BoughtStars = new Dictionary<Campaign, int>();
    public Dictionary<Campaign, int> EndlessProgress = new Dictionary<Campaign, int>();
    /// <summary>
    /// A nonzero value means shown; WasFinalScreenShowed reads only that.
    /// </summary>
    public Dictionary<Campaign, int> FinalScreenShowed = new Dictionary<Campaign, int>();
    public List<Campaign> StartedCampaigns = new List<Campaign>();
    public List<Campaign> CompletedCampaigns = new List<Campaign>();
    public List<Campaign> UnlockedCampaigns = new List<Campaign>();
    public Dictionary<OfferEvent, List<OfferId>> ShownOffers = new Dictionary<OfferEvent, List<OfferId>>();
    /// <summary>
    /// Last serial handed out. CreateArtifact pre-increments it, so the first serial is 1, which
    /// leaves 0 free to mark an empty place in the slot arrays.
    /// </summary>
    public int ArtifactSerialGenerator;
    /// <summary>
    /// Rubies spent on upgrades; they raise the enemies' level (GetMonsterAddLevel).
    /// </summary>
    public int ConsumedRubies;
    /// <summary>
    /// Gold from bonuses not yet given to a campaign (gold is kept per campaign).
    /// </summary>
    public int BonusGold;
    /// <summary>
    /// Set by SaveProgress as UTC time text and used only in the description.
    /// </summary>
    public string SavedAt;
    public string Device;

    /// <summary>
    /// Runtime links are not serialized; Clone resets player and gameInfo on the copy.
    /// </summary>
    [JsonIgnore] public PlayerClass player;
    [JsonIgnore] public GameInfo gameInfo = new GameInfo();
    [JsonIgnore] public ExpProgressListener expListener;

    #region Progress of the current campaign group

    [JsonIgnore]
    public SessionProgress Progress
    {
        // Creates and stores an empty SessionProgress the first time a group is read, so the
        // getter never returns null but can change the dictionary.
        get { return GetOrAdd(SessionProgress, CurrentCampaignGroup); }
    }

    /// <summary>
    /// These shortcuts all follow Progress, so they switch with CurrentCampaignGroup. A reference
    /// kept across a group change still points at the old group's data.
    /// </summary>
    [JsonIgnore] public Dictionary<MonsterKind, pint> HeroLevel { get { return Progress.HeroLevel; } }
    [JsonIgnore] public Dictionary<MonsterKind, pint> SkillPoints { get { return Progress.SkillPoints; } }
    [JsonIgnore] public Dictionary<MonsterKind, pint> Experience { get { return Progress.Experience; } }
    [JsonIgnore] public Dictionary<MonsterKind, pint> MonsterLevel { get { return Progress.MonsterLevel; } }
    [JsonIgnore] public Dictionary<BuildingKind, pint> BuildingLevel { get { return Progress.BuildingLevel; } }
    [JsonIgnore] public Dictionary<SpellKind, pint> HeroSpellLevel { get { return Progress.HeroSpellLevel; } }
    [JsonIgnore] public Dictionary<int, Artifact> Artifacts { get { return Progress.Artifacts; } }

    [JsonIgnore]
    public Dictionary<SkillKind, pint> CurrentHeroSkillLevel
    {
        // One skill dictionary per hero kind, created on first read.
        get { return GetOrAdd(Progress.HeroSkillLevel, HeroMonster); }
    }

    [JsonIgnore]
    public int CurrentHeroLevel
    {
        get
        {
            pint level;
            // A missing or non-positive level reads as 1, so the hero counts as at least level 1
            // here.
            return HeroLevel.TryGetValue(HeroMonster, out level) && level.GetValue() > 0 ? level.GetValue() : 1;
        }
    }

    [JsonIgnore]
    public int CurrentSkillPoints
    {
        // 0 when the hero has no entry.
        get { return GetValue(SkillPoints, HeroMonster); }
    }

    [JsonIgnore]
    public int CurrentGold
    {
        get { return GetValue(Gold, CurrentCampaign); }
    }

    [JsonIgnore]
    private CampaignConfig CampaignConfig
    {
        get
        {
            CampaignConfig config;
            // Null when CurrentCampaign has no config; callers test for that before using it.
            return CampaignSetup.Campaigns.TryGetValue(CurrentCampaign, out config) ? config : null;
        }
    }

    /// <summary>
    /// Reads a missing key as 0 and never adds it, unlike GetOrAdd.
    /// </summary>
    private static int GetValue<K>(Dictionary<K, pint> dict, K key)
    {
        pint value;
        return dict.TryGetValue(key, out value) ? value.GetValue() : 0;
    }

    private static int GetValue<K>(Dictionary<K, int> dict, K key)
    {
        int value;
        return dict.TryGetValue(key, out value) ? value : 0;
    }

    /// <summary>
    /// Needs V to have a parameterless constructor; used for per-key containers created on first
    /// use.
    /// </summary>
    private static V GetOrAdd<K, V>(Dictionary<K, V> dict, K key) where V : new()
    {
        V value;
        if (!dict.TryGetValue(key, out value))
        {
            value = new V();
            dict[key] = value;
        }
        return value;
    }

    private static void RaiseTo<K>(Dictionary<K, pint> dict, K key, int level)
    {
        // Writes only when the stored value is lower or the key is absent. The second test gives
        // an absent key an entry even at 0, so RaiseTo(d, k, 0) creates k without lowering
        // anything. Stored 3 with level 2 leaves 3; absent with level 0 stores 0.
        if (GetValue(dict, key) < level || !dict.ContainsKey(key))
        {
            dict[key] = level;
        }
    }

    #endregion

    #region Creation, campaigns

    public static SessionPlayer CreateDefaultSave(Campaign campaign)
    {
        var save = new SessionPlayer();
        // With no config, SetupForCampaign only sets CurrentCampaign. CheckHero then picks a hero
        // from Race if the initial progress gave none.
        save.SetupForCampaign(campaign);
        save.CheckHero();
        return save;
    }

    /// <summary>
    /// Makes the campaign current and gives the player the campaign's initial progress (levels
    /// already higher stay).
    /// </summary>
    public void SetupForCampaign(Campaign campaign)
    {
        CurrentCampaign = campaign;
        // Read after CurrentCampaign is set, since the property looks the config up by that field.
        CampaignConfig config = CampaignConfig;
        if (config == null) return;
        // The group must be set before Merge, which writes into Progress for this group.
        CurrentCampaignGroup = config.CampaignGroup;
        if (config.InitialHumanPlayer != null)
        {
            Merge(config.InitialHumanPlayer);
        }
        // Creates the gold entry at 0 without touching existing gold. GetCampaignProgress then
        // creates the progress entry that marks the campaign as set up.
        if (!Gold.ContainsKey(campaign)) Gold[campaign] = 0;
        GetCampaignProgress(campaign);
        foreach (var level in config.Levels)
        {
            // UnlockLevel only raises maxUnlockedLevelIndex, so the highest default-unlocked index
            // wins.
            if (level.UnlockedByDefault) UnlockLevel(level);
        }
    }

    public void ChangeCampaign(Campaign campaign)
    {
        // A campaign with no progress entry has never been set up. Otherwise only the pointers
        // move, and no initial progress is merged again.
        if (!CampaignsProgress.ContainsKey(campaign))
        {
            SetupForCampaign(campaign);
        }
        else
        {
            CurrentCampaign = campaign;
            // Without a config the group stays as it was.
            if (CampaignConfig != null) CurrentCampaignGroup = CampaignConfig.CampaignGroup;
        }
        Session.lastPlayedCampaign = campaign;
        // Runs after the group switch, because HeroLevel now points at the new group's progress.
        CheckHero();
    }

    /// <summary>
    /// Marks the current campaign as started; true when that is new and worth saving.
    /// </summary>
    public bool StartCampaign()
    {
        // The statistics event is sent only on the first start of a campaign.
        if (StartedCampaigns.Contains(CurrentCampaign)) return false;
        StartedCampaigns.Add(CurrentCampaign);
        StatisticCollector.GenericEvent("campaign_start_" + CurrentCampaign);
        return true;
    }

    public void CompleteCurrentCampaign()
    {
        if (!CompletedCampaigns.Contains(CurrentCampaign))
        {
            CompletedCampaigns.Add(CurrentCampaign);
        }
    }

    /// <summary>
    /// Forgets the campaign's levels, stars, gold and endless progress; unlocks stay.
    /// </summary>
    public void ResetCampaign(Campaign campaign)
    {
        CampaignConfig config;
        if (CampaignSetup.Campaigns.TryGetValue(campaign, out config))
        {
            foreach (var level in config.Levels)
            {
                // Level records are keyed by name, so the config's level list is needed to find
                // them. An unknown campaign keeps its level records but still loses the
                // per-campaign entries below.
                CompletedLevels.Remove(level.Name);
                LevelWins.Remove(level.Name);
            }
        }
        // Removing the progress entry makes the next ChangeCampaign to this campaign run
        // SetupForCampaign again, bringing back default unlocks and initial progress.
        CampaignsProgress.Remove(campaign);
        Gold.Remove(campaign);
        BoughtStars.Remove(campaign);
        EndlessProgress.Remove(campaign);
        FinalScreenShowed.Remove(campaign);
        StartedCampaigns.Remove(campaign);
        CompletedCampaigns.Remove(campaign);
    }

    public bool IsCampaignAvailable(Campaign campaign)
    {
        CampaignConfig config;
        // Checked in order: unknown or coming soon, then not allowed globally, then an explicit
        // unlock, which overrides the VIP and required-campaign checks.
        if (!CampaignSetup.Campaigns.TryGetValue(campaign, out config) || config.ComingSoon) return false;
        if (!GlobalSetup.AllowedCampaigns.Contains(campaign)) return false;
        if (UnlockedCampaigns.Contains(campaign)) return true;
        // VIP campaigns need a service that reports a premium account; with no service they stay
        // closed.
        if (config.NeededVip && !(Session.IntegrationService != null && Session.IntegrationService.IsPremiumAccount())) return false;
        foreach (var required in config.Requirements)
        {
            if (!CompletedCampaigns.Contains(required)) return false;
        }
        return true;
    }

    public Campaign GetMaxUnlockedCampaign()
    {
        // Falls back to the current campaign when no available campaign has progress.
        Campaign result = CurrentCampaign;
        int best = -1;
        foreach (var kv in CampaignsProgress)
        {
            if (!IsCampaignAvailable(kv.Key)) continue;
            int max = kv.Value.maxUnlockedLevelIndex.GetValue();
            // The highest maxUnlockedLevelIndex wins. A tie goes to the current campaign;
            // otherwise the first one met in dictionary order stays. With A at 4 and current B at
            // 4, B is returned.
            if (max > best || (max == best && kv.Key == CurrentCampaign))
            {
                best = max;
                result = kv.Key;
            }
        }
        return result;
    }

    /// <summary>
    /// Applies gold from bonuses to the current campaign; true when there was some.
    /// </summary>
    public bool ApplyGoldBonus()
    {
        if (BonusGold <= 0) return false;
        // AddGold credits CurrentCampaign, so the wanted campaign must be current before this
        // runs.
        AddGold(BonusGold);
        BonusGold = 0;
        return true;
    }

    #endregion

    #region Levels and stars

    private CampaignProgress GetCampaignProgress(Campaign campaign)
    {
        // Creates the entry on first use, which also counts as the campaign being set up.
        return GetOrAdd(CampaignsProgress, campaign);
    }

    public void UnlockLevel(LevelConfig level)
    {
        var progress = GetCampaignProgress(level.Campaign);
        // Never lowers the index.
        if (progress.maxUnlockedLevelIndex.GetValue() < level.Index)
        {
            progress.maxUnlockedLevelIndex = level.Index;
        }
    }

    public bool IsLevelUnlocked(LevelConfig level)
    {
        CampaignProgress progress;
        // Default unlocks and completed levels count as unlocked even without a progress entry.
        return level.UnlockedByDefault || IsLevelCompleted(level) ||
               (CampaignsProgress.TryGetValue(level.Campaign, out progress) && level.Index <= progress.maxUnlockedLevelIndex.GetValue());
    }

    public bool IsLevelCompleted(LevelConfig level)
    {
        return level != null && CompletedLevels.ContainsKey(level.Name);
    }

    public bool IsLevelCompletedAt(string levelName, DifficultyLevel difficultyLevel)
    {
        DifficultyLevel completed;
        // Relies on the order of DifficultyLevel values: a win at a higher value covers every
        // lower one.
        return CompletedLevels.TryGetValue(levelName, out completed) && completed >= difficultyLevel;
    }

    private int GetStars(string levelName)
    {
        DifficultyLevel completed;
        // Stars come only from the best difficulty recorded, through Session.ToStars.
        return CompletedLevels.TryGetValue(levelName, out completed) ? Session.ToStars(completed) : 0;
    }

    /// <summary>
    /// Records a win at the current difficulty (the best one stays) and unlocks the next level.
    /// </summary>
    public void CompleteLevel(LevelConfig level)
    {
        // A current difficulty of None is recorded as Easy.
        DifficultyLevel difficulty = DifficultyLevel == DifficultyLevel.None ? DifficultyLevel.Easy : DifficultyLevel;
        DifficultyLevel old;
        if (!CompletedLevels.TryGetValue(level.Name, out old) || old < difficulty)
        {
            CompletedLevels[level.Name] = difficulty;
        }
        var progress = GetCampaignProgress(level.Campaign);
        // The star record for the index is rebuilt from the best difficulty, so replaying at a
        // lower difficulty does not lower it.
        progress.levelProgress[level.Index] = new LevelProgress(GetStars(level.Name));
        // Unlocks the next index even past the last level; GetMaxUnlockedLevel clamps that when
        // reading.
        if (progress.maxUnlockedLevelIndex.GetValue() < level.Index + 1)
        {
            progress.maxUnlockedLevelIndex = level.Index + 1;
        }
    }

    /// <summary>
    /// Gives the rewards of a won level (Session.CurrentLevel) and completes it.
    /// </summary>
    public void WinLevel()
    {
        var level = Session.CurrentLevel;
        if (level == null)
        {
            Debug.LogError("WinLevel without a current level");
            return;
        }
        Campaign campaign = level.Campaign;
        // Stars, rewards and the previous maximum are read before CompleteLevel changes them;
        // afterwards GetNewStars would be 0 and the once-only gold and experience would be lost.
        // For example, with a 1-star best and a win at a 3-star difficulty, two new stars each pay
        // the once-only rewards.
        int starsBefore = GetStars(level.Name);
        int gold = GetWinGoldEveryWin(DifficultyLevel, level) + GetLeftWinGoldOnce(DifficultyLevel, level);
        int exp = GetLeftWinExpOnce(DifficultyLevel, level);
        int prevMaxUnlocked = GetMaxUnlockedLevel();

        CompleteLevel(level);
        LevelWins[level.Name] = GetValue(LevelWins, level.Name) + 1;
        // Endless progress only moves up.
        if (level.EndlessIndex > 0 && GetValue(EndlessProgress, campaign) < level.EndlessIndex)
        {
            EndlessProgress[campaign] = level.EndlessIndex;
        }
        AddGold(gold);
        if (exp > 0) AddExpUsingWisdom(exp);

        Session.LatestStarRewardCount[campaign] = GetStars(level.Name) - starsBefore;
        Session.MyPrevMaxUnlockedLevel[campaign] = prevMaxUnlocked;
        if (Session.IntegrationService != null)
        {
            Session.IntegrationService.UpdateLastLevel(level.Index, campaign, true);
        }
    }

    public int GetWinGoldEveryWin(DifficultyLevel difficultyLevel, LevelConfig level)
    {
        return GetReward(GoldSetup.GoldRewardForMissionEveryWin, difficultyLevel, level);
    }

    /// <summary>
    /// Gold paid once for each star a win at this difficulty would add.
    /// </summary>
    public int GetLeftWinGoldOnce(DifficultyLevel difficultyLevel, LevelConfig level)
    {
        // New stars times the per-star reward: 2 new stars at a reward of 50 give 100.
        return GetNewStars(difficultyLevel, level) * GetReward(GoldSetup.GoldRewardForMissionOnce, difficultyLevel, level);
    }

    public int GetLeftWinExpOnce(DifficultyLevel difficultyLevel, LevelConfig level)
    {
        return GetNewStars(difficultyLevel, level) * GetReward(ExpSetup.ExpRewardForMissionOnce, difficultyLevel, level);
    }

    private static int GetReward(Dictionary<Campaign, lfloat> rewards, DifficultyLevel difficultyLevel, LevelConfig level)
    {
        lfloat reward;
        // A campaign with no reward entry pays 0. Otherwise the value comes from lfloat's
        // GetIntValue with the level index and difficulty.
        return rewards.TryGetValue(level.Campaign, out reward) ? reward.GetIntValue(level.Index, difficultyLevel) : 0;
    }

    private int GetNewStars(DifficultyLevel difficultyLevel, LevelConfig level)
    {
        // Clamped at 0, so a win below the best recorded difficulty pays nothing once-only.
        return Math.Max(0, Session.ToStars(difficultyLevel) - GetStars(level.Name));
    }

    public int GetCompletedLevelsCount(Campaign campaign)
    {
        CampaignConfig config;
        if (!CampaignSetup.Campaigns.TryGetValue(campaign, out config)) return 0;
        int count = 0;
        foreach (var level in config.Levels)
        {
            if (CompletedLevels.ContainsKey(level.Name)) count++;
        }
        return count;
    }

    public bool AllLevelsCompleted()
    {
        // Entries at or past the level count (the campaign's "game" entry) are not played, as GuiBase refuses them.
        var config = CampaignConfig;
        // An empty or unknown campaign counts as not completed, which keeps endless mode locked.
        return config != null && config.Levels.Count > 0 && config.Levels.TrueForAll(level => level.Index >= config.Levels.Count || IsLevelCompleted(level));
    }

    public int GetTotalStars(Campaign campaign)
    {
        CampaignConfig config;
        return CampaignSetup.Campaigns.TryGetValue(campaign, out config) ? config.GetTotalStars() : 0;
    }

    public int GetTotalStarsEarnedAndBought(Campaign campaign)
    {
        // Bought stars plus the stars from each level's best difficulty, unlike GetTotalStars,
        // which is the campaign's maximum.
        int stars = GetValue(BoughtStars, campaign);
        CampaignConfig config;
        if (CampaignSetup.Campaigns.TryGetValue(campaign, out config))
        {
            foreach (var level in config.Levels)
            {
                stars += GetStars(level.Name);
            }
        }
        return stars;
    }

    public void AddBoughtStars(Campaign campaign, int stars)
    {
        BoughtStars[campaign] = GetValue(BoughtStars, campaign) + stars;
    }

    public bool IsStarsEnoughtForLevel(string levelName, Campaign campaign)
    {
        CampaignConfig config;
        if (!CampaignSetup.Campaigns.TryGetValue(campaign, out config)) return false;
        // Compares earned plus bought stars with the campaign's threshold for the level's index.
        return GetTotalStarsEarnedAndBought(campaign) >= config.GetNeededStartForLevel(config.GetLevelIndex(levelName));
    }

    /// <summary>
    /// The first unlocked level of the current campaign not yet completed; null when all are.
    /// </summary>
    public LevelConfig DetectNextUnlockedLevel()
    {
        var config = CampaignConfig;
        if (config == null) return null;
        LevelConfig result = null;
        foreach (var level in config.Levels)
        {
            // Picks the lowest index rather than the first in list order, so the order of
            // config.Levels does not matter.
            if (!IsLevelCompleted(level) && IsLevelUnlocked(level) && (result == null || level.Index < result.Index))
            {
                result = level;
            }
        }
        return result;
    }

    public int GetMaxUnlockedLevel()
    {
        CampaignProgress progress;
        // Clamped to the last level's index, because CompleteLevel unlocks one past the last, then
        // raised to at least 1. A stored 11 with last index 10 gives 10; no progress gives 1.
        int max = CampaignsProgress.TryGetValue(CurrentCampaign, out progress) ? progress.maxUnlockedLevelIndex.GetValue() : 0;
        var config = CampaignConfig;
        if (config != null && config.Levels.Count > 0)
        {
            max = Math.Min(max, config.Levels[config.Levels.Count - 1].Index);
        }
        return Math.Max(1, max);
    }

    public CampaignLevelIndex GetMaxUnlockedLevelAndCampaign()
    {
        // GetMaxUnlockedLevel reads CurrentCampaign, so it is swapped in briefly and restored;
        // CurrentCampaignGroup is not touched.
        Campaign campaign = GetMaxUnlockedCampaign();
        Campaign current = CurrentCampaign;
        CurrentCampaign = campaign;
        int level = GetMaxUnlockedLevel();
        CurrentCampaign = current;
        return new CampaignLevelIndex(campaign, level);
    }

    public int GetNextEndlessLevel()
    {
        // One past the highest EndlessIndex won, and 1 when none was won.
        return GetValue(EndlessProgress, CurrentCampaign) + 1;
    }

    public bool IsEndlessUnlocked()
    {
        var config = CampaignConfig;
        // Needs both the campaign's endless setting and every playable level completed. It also
        // lifts the max-level cap in UpgradeMonster and UpgradeSpell.
        return config != null && config.IsEndlessEnabled() && AllLevelsCompleted();
    }

    public bool WasFinalScreenShowed()
    {
        return GetValue(FinalScreenShowed, CurrentCampaign) != 0;
    }

    /// <summary>
    /// The upgrade screen is skipped for levels that say so and before the first completed level.
    /// </summary>
    public bool CanShowUpgradeScreen()
    {
        // A current level decides by its own flag, and the completed-count check is not reached.
        if (Session.CurrentLevel != null) return !Session.CurrentLevel.DontShowUpgradeScreen;
        return GetCompletedLevelsCount(CurrentCampaign) > 0;
    }

    public void LoadUpgradeScreenOrNextLevel()
    {
        if (CanShowUpgradeScreen())
        {
            Session.LoadScene("UpgradeScreen");
        }
        else
        {
            Session.LoadNextUnlockedLevel();
        }
    }

    /// <summary>
    /// Enemies get one level more for every step of rubies spent and for every few wins on the level.
    /// </summary>
    public int GetMonsterAddLevel()
    {
        int wins = Session.CurrentLevel != null ? GetValue(LevelWins, Session.CurrentLevel.Name) : 0;
        return DifficultyLevelsSetup.GetAddMonsterLevelBySpentRubies(ConsumedRubies) + DifficultyLevelsSetup.GetAddMonsterLevelByEveryWin(wins);
    }

    public float GetDropMultiplier()
    {
        // Each star of the difficulty above the first adds 25%: a 3-star difficulty gives 1 + 0.25
        // × 2 = 1.5, and 1 star or fewer gives 1.
        return 1f + 0.25f * Math.Max(0, Session.ToStars(DifficultyLevel) - 1);
    }

    #endregion

    #region Gold

    public bool EnoughGold(int amount)
    {
        return CurrentGold >= amount;
    }

    public void AddGold(int amount)
    {
        // AddGold and WithdrawGold both rewrite the CurrentCampaign entry; ConsumeGold is the form
        // that refuses when the balance is short.
        Gold[CurrentCampaign] = CurrentGold + amount;
    }

    public void WithdrawGold(int amount)
    {
        Gold[CurrentCampaign] = CurrentGold - amount;
    }

    public bool ConsumeGold(int amount)
    {
        if (!EnoughGold(amount)) return false;
        WithdrawGold(amount);
        return true;
    }

    public void NotifyGoldAndRubies()
    {
        GuiBase.UpdateResourceListeners();
    }

    /// <summary>
    /// Pays gold, or rubies when rubyCost is above zero.
    /// </summary>
    private bool Pay(int goldCost, int rubyCost)
    {
        // Any positive rubyCost switches to rubies and the gold cost is then not used.
        if (rubyCost <= 0) return ConsumeGold(goldCost);
        var service = Session.IntegrationService;
        // No service, or too few rubies, refuses before anything is spent.
        if (service == null || service.Get(WealthType.RUBIES) < rubyCost) return false;
        service.Consume(WealthType.RUBIES, rubyCost, TransactionType.SpendRubies);
        // Counted only after the service consumes them, and fed into GetMonsterAddLevel.
        ConsumedRubies += rubyCost;
        service.SaveCurrentState();
        return true;
    }

    #endregion

    #region Unlocks and upgrades

    public bool IsUnlocked(BuildingKind kind)
    {
        // Unlocked means a level above 0; a missing key reads as 0.
        return GetValue(BuildingLevel, kind) > 0;
    }

    public bool IsUnlocked(MonsterKind kind)
    {
        return GetValue(MonsterLevel, kind) > 0;
    }

    public bool IsUnlocked(SpellKind kind)
    {
        return GetValue(HeroSpellLevel, kind) > 0;
    }

    public int GetBuildingUnlockedLevel(BuildingKind kind)
    {
        return GetValue(BuildingLevel, kind);
    }

    public int GetNextUpgradeLevel(BuildingKind kind)
    {
        return GetValue(BuildingLevel, kind) + 1;
    }

    public int GetNextUpgradeLevel(MonsterKind kind)
    {
        return GetValue(MonsterLevel, kind) + 1;
    }

    public int GetNextUpgradeLevel(SpellKind kind)
    {
        return GetValue(HeroSpellLevel, kind) + 1;
    }

    public int GetNextMonsterUpgradeCost(MonsterKind kind, int level)
    {
        return MonstersSetup.GetMonsterUpgradeCost(kind, level);
    }

    /// <summary>
    /// A level of 0 means the next level.
    /// </summary>
    public int GetNextSpellUpgradeCost(SpellKind kind, int level = 0)
    {
        // With a spell at level 2 and level 0 passed, the cost of level 3 is returned. Negative
        // configured costs become 0, and a spell with no cost entry costs 0.
        if (level <= 0) level = GetNextUpgradeLevel(kind);
        lfloat costs;
        return GoldSetup.SpellUpgradeCost.TryGetValue(kind, out costs) ? Math.Max(0, costs.GetIntValue(level)) : 0;
    }

    public int GetNextBuildingUpgradeCost(BuildingKind kind, int level)
    {
        return BuildingsSetup.GetBuildingLevelConfig(kind, level).ResearchUnlockCost;
    }

    public bool UpgradeMonster(MonsterKind kind, int rubyCost)
    {
        int level = GetNextUpgradeLevel(kind);
        // Past the max level only once endless mode is unlocked; UpgradeBuilding has no such
        // exception.
        if (level > MonstersSetup.GetMaxLevel(kind) && !IsEndlessUnlocked()) return false;
        // Payment comes before the level is written, so a refused payment leaves the level
        // unchanged.
        if (!Pay(GetNextMonsterUpgradeCost(kind, level), rubyCost)) return false;
        MonsterLevel[kind] = level;
        return true;
    }

    public bool UpgradeSpell(SpellKind kind, int rubyCost)
    {
        int level = GetNextUpgradeLevel(kind);
        if (level > SpellsSetup.GetMaxLevel(kind) && !IsEndlessUnlocked()) return false;
        if (!Pay(GetNextSpellUpgradeCost(kind, level), rubyCost)) return false;
        HeroSpellLevel[kind] = level;
        return true;
    }

    public bool UpgradeBuilding(BuildingKind kind, int rubyCost)
    {
        int level = GetNextUpgradeLevel(kind);
        if (level > BuildingsSetup.GetMaxLevel(kind)) return false;
        if (!Pay(GetNextBuildingUpgradeCost(kind, level), rubyCost)) return false;
        BuildingLevel[kind] = level;
        return true;
    }

    public bool CanUnlockMonster(MonsterKind kind)
    {
        var config = MonstersSetup.GetMonsterConfig(kind, false);
        // Null Reqs means no requirements; an unknown kind cannot be unlocked.
        return config != null && !IsUnlocked(kind) && (config.Reqs == null || config.Reqs.Fits(this));
    }

    public bool CanUnlockSpell(SpellKind kind)
    {
        var config = SpellsSetup.GetSpellConfig(kind);
        return config != null && !IsUnlocked(kind) && (config.Reqs == null || config.Reqs.Fits(this));
    }

    public bool CanUnlockBuilding(BuildingKind kind)
    {
        var config = BuildingsSetup.GetBuildingConfig(kind);
        return config != null && !IsUnlocked(kind) && (config.Reqs == null || config.Reqs.Fits(this));
    }

    public void UnlockSpellRaw(SpellKind kind, pint level)
    {
        // RaiseTo never lowers an existing spell level.
        RaiseTo(HeroSpellLevel, kind, level.GetValue());
    }

    /// <summary>
    /// Raises race, hero and every level to at least what the initial progress gives.
    /// </summary>
    public void Merge(InitialProgress initial)
    {
        // None leaves race and hero as they are.
        if (initial.Race != Race.None) Race = initial.Race;
        if (initial.HeroMonster != MonsterKind.None) HeroMonster = initial.HeroMonster;
        var from = initial.SessionProgress;
        if (from == null) return;
        // Writes into the current group's progress, so CurrentCampaignGroup must already be set.
        var to = Progress;
        MergeLevels(from.HeroLevel, to.HeroLevel);
        MergeLevels(from.SkillPoints, to.SkillPoints);
        MergeLevels(from.Experience, to.Experience);
        MergeLevels(from.MonsterLevel, to.MonsterLevel);
        MergeLevels(from.BuildingLevel, to.BuildingLevel);
        MergeLevels(from.HeroSpellLevel, to.HeroSpellLevel);
        MergeLevels(from.BackpackSize, to.BackpackSize);
        foreach (var kv in from.HeroSkillLevel)
        {
            // Skills are per hero kind, so each hero's dictionary is created if absent before
            // merging.
            MergeLevels(kv.Value, GetOrAdd(to.HeroSkillLevel, kv.Key));
        }
    }

    private static void MergeLevels<K>(Dictionary<K, pint> from, Dictionary<K, pint> to)
    {
        if (from == null) return;
        foreach (var kv in from)
        {
            RaiseTo(to, kv.Key, kv.Value.GetValue());
        }
    }

    public void SetRace(Race race)
    {
        Race = race;
        MonsterKind hero;
        // A race with no listed hero keeps the old hero; CheckHero then gives it a level.
        if (MultiplayerSetup.HeroMonster.TryGetValue(race, out hero)) HeroMonster = hero;
        CheckHero();
    }

    /// <summary>
    /// Gives the race's skirmish/multiplayer hero, units, spells and buildings. The local side
    /// plays the race's hero, the other side its enemy variant.
    /// </summary>
    public void SetSkirmishOrMultiplayerRace(Race race, bool local)
    {
        Race = race;
        MonsterKind hero;
        // The remote side tries the enemy variant first and falls back to the normal hero; the
        // local side skips straight to the normal hero lookup.
        if ((!local && MultiplayerSetup.HeroMonsterEnemy.TryGetValue(race, out hero)) || MultiplayerSetup.HeroMonster.TryGetValue(race, out hero))
        {
            HeroMonster = hero;
        }
        Dictionary<MonsterKind, int> mobs;
        if (MultiplayerSetup.AllowedMobs.TryGetValue(race, out mobs))
        {
            // Only raises levels, so units already stronger keep their level.
            foreach (var kv in mobs) RaiseTo(MonsterLevel, kv.Key, kv.Value);
        }
        Dictionary<SpellKind, int> spells;
        if (MultiplayerSetup.InitialSpells.TryGetValue(race, out spells))
        {
            foreach (var kv in spells) RaiseTo(HeroSpellLevel, kv.Key, kv.Value);
        }
        Dictionary<BuildingKind, int> buildings;
        if (MultiplayerSetup.AllowedBuildings.TryGetValue(race, out buildings))
        {
            foreach (var kv in buildings) RaiseTo(BuildingLevel, kv.Key, kv.Value);
        }
        CheckHero();
    }

    #endregion

    #region Hero, experience and skills

    /// <summary>
    /// Makes sure there is a hero for the race and that it has a level.
    /// </summary>
    public void CheckHero()
    {
        MonsterKind hero;
        // Only fills an empty hero; a chosen hero is kept even if Race differs.
        if (HeroMonster == MonsterKind.None && MultiplayerSetup.HeroMonster.TryGetValue(Race, out hero))
        {
            HeroMonster = hero;
        }
        if (HeroMonster != MonsterKind.None)
        {
            // Sets level 1 only when the level is absent or lower.
            RaiseTo(HeroLevel, HeroMonster, 1);
            // Experience and skill point entries too, as CampaignBarSmall reads them.
            RaiseTo(Experience, HeroMonster, 0);
            RaiseTo(SkillPoints, HeroMonster, 0);
        }
    }

    public void SetCurrentHeroLevel(int level)
    {
        HeroLevel[HeroMonster] = level;
    }

    public void SetCurrentHeroSkillLevel(SkillKind kind, int level)
    {
        CurrentHeroSkillLevel[kind] = level;
    }

    /// <summary>
    /// Experience is the hero's total; ExpForLevel gives the total at which each level starts.
    /// </summary>
    private int GetExpForLevelup()
    {
        // At level 3 this is the total that starts level 4.
        return ExpSetup.ExpForLevel.GetIntValue(CurrentHeroLevel + 1);
    }

    public int GetLeftExpTillLevelup()
    {
        return Math.Max(0, GetExpForLevelup() - GetValue(Experience, HeroMonster));
    }

    /// <summary>
    /// Adds experience to the hero; every level reached is a skill point.
    /// </summary>
    public void AddExpUsingWisdom(int exp)
    {
        if (HeroMonster == MonsterKind.None) return;
        int experience = GetValue(Experience, HeroMonster) + exp;
        int maxLevel = MonstersSetup.GetMaxLevel(HeroMonster);
        int levelBefore = CurrentHeroLevel;
        // Loops so that one large gain can cross several levels. Each pass raises
        // CurrentHeroLevel, which moves GetExpForLevelup to the next threshold. The loop stops at
        // the hero's max level while experience keeps accumulating.
        while (experience >= GetExpForLevelup() && CurrentHeroLevel < maxLevel)
        {
            HeroLevel[HeroMonster] = CurrentHeroLevel + 1;
            StatisticCollector.GenericEvent("hero_level_" + CurrentHeroLevel);
        }
        // Experience is a running total and is not reduced on level up.
        Experience[HeroMonster] = experience;
        // Skill points are recomputed from levels rather than added, so they match the levels
        // gained.
        RecalculateSkills();
        UpdateExpirience();
        if (player != null)
        {
            player.ApplySkills();
            // The player object hears of a level up only when a level was actually gained.
            if (CurrentHeroLevel > levelBefore) player.OnHeroLevelUp();
        }
    }

    /// <summary>
    /// The bar shows the way from the start of the hero's level to the next one.
    /// </summary>
    public void UpdateExpirience()
    {
        if (expListener != null)
        {
            int start = ExpSetup.ExpForLevel.GetIntValue(CurrentHeroLevel);
            // Fraction of the way from the level start to the next threshold: thresholds 100 and
            // 250 with 175 experience give 0.5. Max(1, …) keeps a zero-width level from dividing
            // by zero.
            expListener.updateExp((float)(GetValue(Experience, HeroMonster) - start) / Math.Max(1, GetExpForLevelup() - start), CurrentHeroLevel);
        }
    }

    /// <summary>
    /// Free skill points are the hero levels gained minus the skill levels taken.
    /// </summary>
    public void RecalculateSkills()
    {
        if (HeroMonster == MonsterKind.None) return;
        int spent = 0;
        foreach (var kv in CurrentHeroSkillLevel) spent += kv.Value.GetValue();
        // Level 5 with 3 skill levels taken leaves 5 − 1 − 3 = 1 point; taking more than earned
        // gives 0, not a negative number.
        SkillPoints[HeroMonster] = Math.Max(0, CurrentHeroLevel - 1 - spent);
    }

    public float GetSkillValue(SkillKind kind)
    {
        int level = GetValue(CurrentHeroSkillLevel, kind);
        switch (kind)
        {
            case SkillKind.MaxEnergy:
                var config = HeroMonster != MonsterKind.None ? MonstersSetup.GetMonsterLevelConfig(HeroMonster, CurrentHeroLevel) : null;
                float baseEnergy = config != null ? config.UnitLevelConfig.MaxEnergy : 0f;
                // 10% more of the level's MaxEnergy per skill level: 2 levels on 100 give 120. No
                // hero or config gives 0.
                return baseEnergy * (1f + 0.1f * level);
            case SkillKind.ReloadSpeed:
                // Drops 0.25 per level from 3 and stops at 0.5, which is reached at level 10.
                return Mathf.Max(0.5f, 3f - 0.25f * level);
            case SkillKind.ShotPerMinute:
                // Rises by 10 per level from 60; other kinds give 0.
                return 60f + 10f * level;
        }
        return 0f;
    }

    /// <summary>
    /// The hero's level config with the skills applied.
    /// </summary>
    public MonsterLevelConfig GetHeroConfigRaw()
    {
        var config = MonstersSetup.GetMonsterLevelConfig(HeroMonster, CurrentHeroLevel);
        if (GetValue(CurrentHeroSkillLevel, SkillKind.MaxEnergy) > 0)
        {
            // MaxEnergy is replaced only when at least one MaxEnergy skill level is taken.
            config.UnitLevelConfig.MaxEnergy = GetSkillValue(SkillKind.MaxEnergy);
        }
        return config;
    }

    public void OnGameStart()
    {
        // Expired artifacts go first, then skill points and the experience bar are recomputed for
        // the current hero.
        CheckBrokenArtifacts();
        RecalculateSkills();
        UpdateExpirience();
    }

    #endregion

    #region Artifacts

    public Artifact CreateArtifact(ArtifactKind kind, int level, DateTime? expireDate = null)
    {
        // New artifacts start at full durability.
        return new Artifact(kind, level, ++ArtifactSerialGenerator) { Durability = 1f, expireDate = expireDate };
    }

    public bool OwnsArtifact(Artifact artifact)
    {
        Artifact owned;
        // The serial must map to an artifact of the same kind, so another artifact that shares a
        // serial does not count.
        return artifact != null && Artifacts.TryGetValue(artifact.Serial, out owned) && owned.ArtifactKind == artifact.ArtifactKind;
    }

    public bool HasArtifact(ArtifactKind kind)
    {
        foreach (var artifact in Artifacts.Values)
        {
            if (artifact.ArtifactKind == kind) return true;
        }
        return false;
    }

    public bool CanDropArtifact(ArtifactKind kind)
    {
        return !HasArtifact(kind);
    }

    /// <summary>
    /// Adds the artifact; with equip it also goes into the first free place of its slot.
    /// </summary>
    public void CollectArtifactRaw(Artifact artifact, bool equip)
    {
        Artifacts[artifact.Serial] = artifact;
        if (equip && artifact.GetWorkingSlot() != ArtifactSlot.None)
        {
            int[] positions = GetSlotPositions(artifact.GetWorkingSlot());
            // Index of the first 0 place, or −1 when the slot is full; the artifact is then kept
            // but not equipped.
            int free = Array.IndexOf(positions, 0);
            if (free >= 0) MoveArtifactToSlotPos(artifact, artifact.GetWorkingSlot(), free, false, true);
        }
    }

    public bool CollectArtifact(Artifact artifact, ArtifactCollectType collectType, bool clear)
    {
        // Null or already owned returns false without sending the statistics event.
        if (artifact == null || OwnsArtifact(artifact)) return false;
        bool hasEmptySlot = false;
        // With no working slot, hasEmptySlot stays false and the artifact is only stored; clear
        // lets a broken or expired artifact's place count as free.
        if (artifact.GetWorkingSlot() != ArtifactSlot.None) HasEmptySlot(artifact.GetWorkingSlot(), clear, ref hasEmptySlot);
        CollectArtifactRaw(artifact, hasEmptySlot);
        StatisticCollector.GenericEvent("artifact_" + collectType + "_" + artifact.ArtifactKind);
        return true;
    }

    public bool EquipArtifact(Artifact artifact, int position)
    {
        if (!OwnsArtifact(artifact)) return false;
        MoveArtifactToSlotPos(artifact, artifact.GetWorkingSlot(), position, false, true);
        // Success is read from the artifact's slot after the move; out-of-range positions or a
        // None slot leave the slot as it was.
        return artifact.slot != ArtifactSlot.None;
    }

    private Dictionary<ArtifactSlot, int[]> GetEquipment()
    {
        // Equipment is kept per hero kind in the current group's progress, as arrays of artifact
        // serials per slot.
        return GetOrAdd(Progress.EquippedArtifacts, HeroMonster);
    }

    private int[] GetSlotPositions(ArtifactSlot slot)
    {
        var equipment = GetEquipment();
        int[] positions;
        if (!equipment.TryGetValue(slot, out positions))
        {
            int size = GetValue(Progress.BackpackSize, HeroMonster);
            // Created on first read with the hero's BackpackSize or DefaultSlotSize places; later
            // BackpackSize changes do not resize an existing array.
            positions = new int[size > 0 ? size : DefaultSlotSize];
            equipment[slot] = positions;
        }
        return positions;
    }

    /// <summary>
    /// True when the slot has a free place; with clear, places of broken or expired artifacts
    /// count as free.
    /// </summary>
    public bool HasEmptySlot(ArtifactSlot slot, bool clear, ref bool hasEmptySlot)
    {
        hasEmptySlot = false;
        foreach (int serial in GetSlotPositions(slot))
        {
            Artifact artifact;
            // A 0 place, a serial with no owned artifact, or, with clear, a broken or expired one
            // counts as free. The loop stops at the first such place.
            if (serial == 0 || !Artifacts.TryGetValue(serial, out artifact) ||
                (clear && (artifact.Durability <= 0.0001f || (artifact.CanExpire() && artifact.IsExpired()))))
            {
                hasEmptySlot = true;
                break;
            }
        }
        return hasEmptySlot;
    }

    /// <summary>
    /// Puts the artifact at a place of the slot. An artifact already there swaps to the moved
    /// artifact's old place with swap, or with replace goes to another free place (or off).
    /// None is no place: a shop buy with no wanted place keeps where collecting put it.
    /// </summary>
    public void MoveArtifactToSlotPos(Artifact artifact, ArtifactSlot slot, int position, bool swap, bool replace)
    {
        if (slot == ArtifactSlot.None) return;
        int[] positions = GetSlotPositions(slot);
        // Out-of-range positions are ignored.
        if (position < 0 || position >= positions.Length) return;
        int occupant = positions[position];
        // An occupied place is left alone unless swap or replace allows taking it.
        if (occupant != 0 && occupant != artifact.Serial && !swap && !replace) return;

        ArtifactSlot oldSlot = ArtifactSlot.None;
        int oldPosition = -1;
        // Clears the artifact from every place it holds in the hero's slots and remembers the last
        // one found, so it ends up in exactly one place.
        foreach (var kv in GetEquipment())
        {
            int index = Array.IndexOf(kv.Value, artifact.Serial);
            if (index >= 0)
            {
                kv.Value[index] = 0;
                oldSlot = kv.Key;
                oldPosition = index;
            }
        }
        positions[position] = artifact.Serial;
        artifact.slot = slot;
        artifact.positionInSlot = position;

        Artifact other;
        // Runs only for a different, owned artifact; an unowned serial at the place is just
        // overwritten.
        if (occupant != 0 && occupant != artifact.Serial && Artifacts.TryGetValue(occupant, out other))
        {
            other.slot = ArtifactSlot.None;
            other.positionInSlot = -1;
            // Swap needs an old place to swap into. Otherwise the displaced artifact takes the
            // first free place of this slot, or stays owned but unequipped when there is none.
            // With A at 0 and B at 1, moving A to 1 with swap puts B at 0.
            if (swap && oldSlot != ArtifactSlot.None)
            {
                GetSlotPositions(oldSlot)[oldPosition] = occupant;
                other.slot = oldSlot;
                other.positionInSlot = oldPosition;
            }
            else
            {
                int free = Array.IndexOf(positions, 0);
                if (free >= 0)
                {
                    positions[free] = occupant;
                    other.slot = slot;
                    other.positionInSlot = free;
                }
            }
        }
    }

    /// <summary>
    /// The equipped artifacts of the hero that still work.
    /// </summary>
    public IEnumerable<Artifact> GetWorkingArtifacts()
    {
        var result = new List<Artifact>();
        foreach (var kv in GetEquipment())
        {
            foreach (int serial in kv.Value)
            {
                Artifact artifact;
                // Only artifacts in the hero's slots count, and IsWorking decides for each one.
                if (serial != 0 && Artifacts.TryGetValue(serial, out artifact) && artifact.IsWorking(this))
                {
                    result.Add(artifact);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Drops expired artifacts and takes them out of the slots.
    /// </summary>
    public void CheckBrokenArtifacts()
    {
        // Serials are collected first because RemoveArtifact changes Artifacts, which cannot be
        // modified while it is being enumerated.
        var expired = new List<int>();
        foreach (var kv in Artifacts)
        {
            if (kv.Value.CanExpire() && kv.Value.IsExpired()) expired.Add(kv.Key);
        }
        foreach (int serial in expired) RemoveArtifact(serial);
    }

    /// <summary>
    /// Takes an artifact (by serial) from the player and out of the slots, e.g. when sold.
    /// </summary>
    public void RemoveArtifact(int serial)
    {
        Artifacts.Remove(serial);
        foreach (var slot in GetEquipment().Values)
        {
            int index = Array.IndexOf(slot, serial);
            // Clears the first place holding the serial in each slot.
            if (index >= 0) slot[index] = 0;
        }
    }

    #endregion

    #region Offers

    public bool ShowedOffer(OfferEvent offerEvent, OfferId offerId)
    {
        List<OfferId> shown;
        return ShownOffers.TryGetValue(offerEvent, out shown) && shown.Contains(offerId);
    }

    public void SetOfferShown(OfferEvent offerEvent, OfferId offerId)
    {
        List<OfferId> shown = GetOrAdd(ShownOffers, offerEvent);
        // Keeps the shown list free of duplicates.
        if (!shown.Contains(offerId)) shown.Add(offerId);
    }

    public void CancelShowOffer(OfferEvent offerEvent, OfferId offerId)
    {
        List<OfferId> shown;
        if (ShownOffers.TryGetValue(offerEvent, out shown)) shown.Remove(offerId);
    }

    #endregion

    #region Checks, copies, description

    /// <summary>
    /// Repairs what a loaded or older save may lack: the current campaign, its progress and the hero.
    /// </summary>
    public void Check()
    {
        // An unknown or None campaign is replaced by the first unlocked-by-default campaign; with
        // no such campaign, it stays as it was.
        if (!CampaignSetup.Campaigns.ContainsKey(CurrentCampaign) || CurrentCampaign == Campaign.None)
        {
            foreach (var config in CampaignSetup.GetUnlockedByDefaultCampaigns())
            {
                CurrentCampaign = config.Campaign;
                break;
            }
        }
        if (CampaignConfig != null)
        {
            CurrentCampaignGroup = CampaignConfig.CampaignGroup;
            // A campaign with no progress entry gets its initial setup, as in ChangeCampaign.
            if (!CampaignsProgress.ContainsKey(CurrentCampaign)) SetupForCampaign(CurrentCampaign);
        }
        CheckHero();
        // Slot and position on each artifact are rebuilt from the current hero's equipment arrays
        // only. Serials with no owned artifact are cleared from those arrays.
        foreach (var artifact in Artifacts)
        {
            artifact.Value.slot = ArtifactSlot.None;
            artifact.Value.positionInSlot = -1;
        }
        foreach (var kv in GetEquipment())
        {
            for (int i = 0; i < kv.Value.Length; i++)
            {
                Artifact artifact;
                if (kv.Value[i] == 0) continue;
                if (Artifacts.TryGetValue(kv.Value[i], out artifact))
                {
                    artifact.slot = kv.Key;
                    artifact.positionInSlot = i;
                }
                else
                {
                    kv.Value[i] = 0;
                }
            }
        }
    }

    public SessionPlayer Clone()
    {
        // Copies by a JSON round trip, so only serialized fields carry over.
        var clone = JsonHelper.FromJson<SessionPlayer>(JsonHelper.ToJson(this));
        clone.player = null;
        clone.gameInfo = new GameInfo();
        return clone;
    }

    public string GetDescription()
    {
        return string.Format("{0} {1}: level {2}, {3} gold, {4} stars, hero level {5} ({6} {7})",
            Name, CurrentCampaign, GetMaxUnlockedLevel(), CurrentGold, GetTotalStarsEarnedAndBought(CurrentCampaign),
            CurrentHeroLevel, SavedAt, Device);
    }

    #endregion

    #region Saving and loading

    public static string SaveFileName(string suffix, RWMode mode)
    {
        // For suffix ".backup2", data goes under "SessionPlayer.backup2" and the description under
        // "SessionPlayer.backup2.description".
        return mode == RWMode.Read ? SaveKey + suffix + ".description" : SaveKey + suffix;
    }

    private static string HashKey(string suffix)
    {
        return SaveKey + suffix + ".hash";
    }

    internal static string GetLocalHash(string suffix)
    {
        return PlayerPrefs.GetString(HashKey(suffix));
    }

    /// <summary>
    /// Writes save data, its checksum and description under a suffix ("" is the current save).
    /// </summary>
    internal static void StoreRaw(string suffix, string data, string hash, string description)
    {
        PlayerPrefs.SetString(SaveFileName(suffix, RWMode.Write), data);
        PlayerPrefs.SetString(HashKey(suffix), hash);
        PlayerPrefs.SetString(SaveFileName(suffix, RWMode.Read), description);
        // PlayerPrefs.Save writes all three keys to disk together.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves locally (keeping a backup of the previous save when allowed) and/or on the server.
    /// Overwrite and strongServerSave replace a server save that changed meanwhile.
    /// </summary>
    public void SaveProgress(bool saveOnline, bool overwrite, bool saveLocal, bool strongServerSave, bool allowBackups)
    {
        // Stamped before serializing, so the JSON and the description carry the same time.
        SavedAt = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        Device = GlobalSetup.DeviceID;
        string data = JsonHelper.ToJson(this);
        string hash = JsonHelper.Checksum(data);
        if (saveLocal)
        {
            // The backup is taken before overwriting, so it holds the previous save.
            if (allowBackups) BackupCurrent();
            StoreRaw("", data, hash, GetDescription());
        }
        if (saveOnline && Session.IntegrationService != null)
        {
            // Overwrite and strongServerSave become one force flag for the service.
            Session.IntegrationService.SaveProgressOnline(data, GetDescription(), hash, overwrite || strongServerSave);
        }
    }

    /// <summary>
    /// Copies the stored save into the next backup place unless the newest backup holds it already.
    /// </summary>
    internal static void BackupCurrent()
    {
        string data = PlayerPrefs.GetString(SaveFileName("", RWMode.Write));
        if (string.IsNullOrEmpty(data)) return;
        string hash = GetLocalHash("");
        AddBackup(data, hash, PlayerPrefs.GetString(SaveFileName("", RWMode.Read)));
    }

    internal static void AddBackup(string data, string hash, string description)
    {
        List<string> backups = GetSaveBackups();
        // Skipped when the newest backup has the same hash, so saving unchanged data repeatedly
        // does not fill the ring.
        if (backups.Count > 0 && GetLocalHash(backups[0]) == hash) return;
        // A counter of 7 gives ".backup2", and the counter is then stored as 8.
        string suffix = ".backup" + (PlayerPrefs.GetInt(BackupsKey + ".next", 0) % MaxBackups);
        PlayerPrefs.SetInt(BackupsKey + ".next", PlayerPrefs.GetInt(BackupsKey + ".next", 0) + 1);
        // Moves the reused suffix to the front, so the list stays newest first with at most
        // MaxBackups entries.
        backups.Remove(suffix);
        backups.Insert(0, suffix);
        StoreRaw(suffix, data, hash, description);
        PlayerPrefs.SetString(BackupsKey, string.Join(",", backups.ToArray()));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Suffixes of the kept backups, newest first.
    /// </summary>
    public static List<string> GetSaveBackups()
    {
        string list = PlayerPrefs.GetString(BackupsKey);
        var result = new List<string>();
        // An empty stored list gives an empty result rather than one empty suffix.
        if (!string.IsNullOrEmpty(list)) result.AddRange(list.Split(','));
        return result;
    }

    /// <summary>
    /// Makes a backup the current save, locally and on the server.
    /// </summary>
    public static void RestoreBackup(string suffix)
    {
        string data = PlayerPrefs.GetString(SaveFileName(suffix, RWMode.Write));
        if (string.IsNullOrEmpty(data))
        {
            Debug.LogError("No save backup " + suffix);
            return;
        }
        // The current save is backed up before the restore overwrites it, so the restore can
        // itself be undone.
        BackupCurrent();
        // The backup's hash goes with its data, so the checksum check in LoadProgressRaw still
        // matches.
        StoreRaw("", data, GetLocalHash(suffix), PlayerPrefs.GetString(SaveFileName(suffix, RWMode.Read)));
        Session.Save = LoadProgressRaw("");
        Session.sessionPlayer = null;
        if (Session.Save != null)
        {
            // Forces the server save and skips backups, since BackupCurrent already ran above.
            Session.Save.SaveProgress(true, true, true, true, false);
        }
    }

    public static SessionPlayer LoadProgress()
    {
        return LoadProgressRaw("");
    }

    /// <summary>
    /// Reads the save stored under the suffix; null when there is none. A checksum that does not
    /// match flags hacking (JsonHelper.WasHacked).
    /// </summary>
    public static SessionPlayer LoadProgressRaw(string suffix)
    {
        string data = PlayerPrefs.GetString(SaveFileName(suffix, RWMode.Write));
        if (string.IsNullOrEmpty(data)) return null;
        SessionPlayer save;
        try
        {
            // Parse errors come out as InvalidSaveException carrying the suffix and the message.
            save = JsonHelper.FromSignedJson<SessionPlayer>(data, GetLocalHash(suffix));
        }
        catch (JsonException ex)
        {
            throw new InvalidSaveException("Cannot read save" + suffix, ex.Message);
        }
        if (save == null) return null;
        // A save that loads is repaired by Check before it is returned.
        save.Check();
        return save;
    }

    #endregion
}
