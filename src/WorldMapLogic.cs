/*
 * Runs the world map unlock screen. Awake registers the static instance and checks that a session
 * player and an integration service exist, returning to the main menu if either is missing. It
 * then wires the buttons, caches the map's level buttons, sizes the map and scrollbars, hides
 * unused scrollbars, places the player and friends as markers on level buttons, and opens the
 * spells panel. Friend positions live in a static dictionary keyed by campaign and then uid, so
 * they outlive this component. Each placement compares the stored position with the new one to
 * decide which buttons get a marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapLogic : Script, IntegrationCallback
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; read through GetInstance.
    /// </summary>
    private static WorldMapLogic instance;

    public UIButton Close;

    public UIButton PlayButton;

    public CampaignMapUnity CampaignsMap;

    public UIScrollBar verticalScrollBar;

    public UIScrollBar horizontalScrollBar;

    public FriendButtonUnity MapFriendPrefab;
    public FriendButtonUnity MapMePrefab;

    public List<PrefabConfig> prefabConfig;

    public PrefabConfigList prefabConfigList;

    public bool scrollToLevelOnClick = false;
    /// <summary>
    /// While true, VerticalScroll and HorizonatalScroll leave the map alone, so scrollbar value
    /// changes made in that period are not pushed back into the map.
    /// </summary>
    internal bool ignoreCallbacks = false;

    public WindowPanelUnlock windowPanelUnlock;

    /// <summary>
    /// Filled in Awake from CampaignsMap before friends are placed; GetLevelButton and
    /// ScrollToLevel search only this list, so an empty list means no markers and no scrolling.
    /// </summary>
    private List<LevelButtonNewUnity> levelButtonsList = new List<LevelButtonNewUnity>();

    public WorldMapLogic()
    {
    }

    /// <summary>
    /// Static, so stored positions survive scene reloads; the outer key is the campaign and the
    /// inner dictionary maps a friend uid to a level index.
    /// </summary>
    private static System.Collections.Generic.Dictionary<Campaign, System.Collections.Generic.Dictionary<string, int>> friendsPositions = new System.Collections.Generic.Dictionary<Campaign, System.Collections.Generic.Dictionary<string, int>>();

    public static void SetInstance(WorldMapLogic newInstance)
    {
        instance = newInstance;
    }

    /// <summary>
    /// In the editor outside play mode Awake may not have run, so a missing instance is looked up
    /// in the scene; during play the stored reference is returned as is, possibly null.
    /// </summary>
    public static WorldMapLogic GetInstance()
    {
        if (Application.isEditor && !Application.isPlaying && instance == null)
        {
            instance = FindObjectOfType<WorldMapLogic>();
        }
        return instance;
    }

    /// <summary>
    /// Clears the static reference only if it still points at this object, so a newer registered
    /// instance is not wiped.
    /// </summary>
    private void OnDestroy()
    {
        if (GetInstance() == this)
        {
            SetInstance(null);
        }
    }

    private void Awake()
    {
        SdUtils.ResetTimeScale();

        // Registered early so that the GetInstance() calls in the scroll-type switch below return
        // this object.
        SetInstance(this);

        GlobalSetup.CheckProjectSettings();
        PrefabLibrary.Add(prefabConfigList, prefabConfig);

        Music.Play(MusicTrackKind.UpgradeScreen, false);

        // With no session player the rest of setup cannot run, so the screen logs and loads the
        // main menu before wiring anything.
        if (Session.sessionPlayer == null)
        {
            Debug.LogError("Unlock screen sessionplayer = null");
            Session.LoadScene("MainMenu", false);
            return;
        }

        if ((Session.IntegrationServiceExists()))
        {
            // Registers this object as the integration callback, so the IntegrationCallback
            // methods further down are invoked on it.
            Session.IntegrationService.Init(this);
        }
        else
        {
            Debug.LogError("Unlock screen IntegrationService = null");
            Session.LoadScene("MainMenu", false);
            return;
        }

        if (Close != null)
        {
            UIEventListener.Get(Close.gameObject).onClick = OnClose;
        }

        {
            UIEventListener.Get(PlayButton.gameObject).onClick = (a) =>
            {
                Debug.Log("Dolzhna bitj zagruzka novogo urovnja!");
                Session.LoadNextUnlockedLevel();
                return;
            };
        }
        // Must run before AddFriendsToMap, because marker placement looks up buttons in this list.
        levelButtonsList = CampaignsMap.GetLevelButtonList();

        if (Session.CurrentLevel == null)
        {
            Session.CurrentLevel = Session.sessionPlayer.DetectNextUnlockedLevel();
        }

        SetCurrentCampaign(Session.sessionPlayer.GetMaxUnlockedCampaign());
        CampaignsMap.SetCollider();

        ScreenManager screenManager = GetComponent<ScreenManager>();
        // ResizeScreen runs on every later size change and once right away so the first frame is
        // sized.
        screenManager.onScreenSizeChanged = ResizeScreen;
        ResizeScreen();

        // Hides each scrollbar the map's scroll type does not use: None hides both, Horizontal
        // hides the vertical bar, Vertical hides the horizontal bar, and Both keeps both.
        switch (CampaignsMap.mapScrollType)
        {
            case MapScrollType.None:
                if (GetInstance().horizontalScrollBar != null)
                {
                    NGUITools.SetActive(horizontalScrollBar.gameObject, false);
                }

                if (GetInstance().verticalScrollBar != null)
                {
                    NGUITools.SetActive(verticalScrollBar.gameObject, false);
                }
                break;
            case MapScrollType.Horizontal:
                if (GetInstance().verticalScrollBar != null)
                {
                    NGUITools.SetActive(verticalScrollBar.gameObject, false);
                }
                break;
            case MapScrollType.Vertical:
                if (GetInstance().horizontalScrollBar != null)
                {
                    NGUITools.SetActive(horizontalScrollBar.gameObject, false);
                }
                break;
            case MapScrollType.Both:
                break;
        }

        LevelButtonNewUnity.ClearFriendsOnMap();

        AddFriendsToMap();
        windowPanelUnlock.GoToPanel(WindowPanelUnlock.PanelType.Spells);
        // The map ends Awake hidden; FadeIn shows it again and scrolls to the furthest unlocked
        // level.
        FadeOut();

        GuiBase.UpdateResourceListeners();
        UnlockScreenNotifyGoldChange();

        Session.lastPlayedCampaign = Session.sessionPlayer.CurrentCampaign;
    }
    internal void FadeOut()
    {
        NGUITools.SetActive(CampaignsMap.gameObject, false);
    }

    internal void FadeIn()
    {
        NGUITools.SetActive(CampaignsMap.gameObject, true);
        ScrollToNextLevel();
    }

    public void SetCurrentCampaign(Campaign campaign)
    {
        Debug.Log("Current worldmap campaign (retro):" + campaign);
    }

    private void OnClose(GameObject go)
    {
        Session.LoadMenu();
    }

    /// <summary>
    /// Scrolls to the furthest unlocked level and campaign rather than to Session.CurrentLevel, and
    /// jumps there instantly.
    /// </summary>
    private void ScrollToNextLevel()
    {
        if (Session.sessionPlayer != null)
        {
            if (Session.CurrentLevel == null)
            {
                Session.CurrentLevel = Session.sessionPlayer.DetectNextUnlockedLevel();
            }
            CampaignLevelIndex nextLevel = Session.sessionPlayer.GetMaxUnlockedLevelAndCampaign();

            ScrollToLevel(nextLevel, true);
        }
    }

    /// <summary>
    /// Finds the button closest to the given index; the last-known-position lookup can pass
    /// (Campaign.None, 0), and callers handle a null result.
    /// </summary>
    internal LevelButtonNewUnity GetLevelButton(CampaignLevelIndex campaignLevelIndex, int subIndex = 0)
    {
        return LevelButtonNewUnity.FindButtonByClosestIndex(campaignLevelIndex, subIndex, levelButtonsList);
    }

    internal float GetCurrentMapXOffset()
    {
        return CampaignsMap.GetCurrentMapXOffset();
    }

    internal float GetCurrentMapYOffset()
    {
        return CampaignsMap.GetCurrentMapYOffset();
    }

    internal float GetCurrentMapWidth()
    {
        return CampaignsMap.GetCurrentMapWidth();
    }

    internal float GetCurrentMapHeight()
    {
        return CampaignsMap.GetCurrentMapHeight();
    }

    /// <summary>
    /// Places the local player's marker on the furthest unlocked level, then asks each other friend
    /// for extra data and places that friend inside the response delegate. Nothing is placed when
    /// there is no session player or friends are unsupported.
    /// </summary>
    private void AddFriendsToMap()
    {
        if (Session.sessionPlayer != null && Friends.IsFriendsSupported())
        {
            FriendInfo myInfo = Session.IntegrationService.GetMyInfo();

            CampaignLevelIndex maxUnlockedLevelAndCampaign = Session.sessionPlayer.GetMaxUnlockedLevelAndCampaign();

            AddFriendToLevel(myInfo, maxUnlockedLevelAndCampaign, true);

            Debug.Log("trying to add " + Friends.GetFriends().Count + " friends on map");
            foreach (FriendInfo friend in Friends.GetFriends())
            {
                Debug.Log("Friend: " + friend.name);
                // Skips the friend entry that is the local player, who already has a marker.
                if (friend.uid != myInfo.uid)
                {
                    friend.GetAdditionalData(delegate (FriendInfoResponse response,
                                               FriendInfo thisFriendInfo)
                    {
                        Debug.Log("Got friend info response! for " + thisFriendInfo.name + " uid: " + thisFriendInfo.uid);
                        Debug.Log("Friend info:" + response);
                        if (response.campaigns != null)
                        {
                            foreach (var cData in response.campaigns.levels)
                            {
                                Debug.Log("Campaign:" + cData.Key + " data:" + cData.Value);
                            }
                        }

                        // Reads only HumanCampaign progress; a friend whose lastLevel is 4 is
                        // placed on level index 5 of that campaign, one past lastLevel.
                        if (response.campaigns != null)
                        {
                            var levels = response.campaigns.levels;
                            Campaign thisCampaign = Campaign.HumanCampaign;
                            Debug.LogWarning("thisCampaign " + thisCampaign);
                            if (levels.ContainsKey(thisCampaign))
                            {
                                CampaignInfo ci = levels[thisCampaign];
                                AddFriendToLevel(thisFriendInfo, new CampaignLevelIndex(thisCampaign, ci.lastLevel + 1), false);
                            }
                        }
                        else
                        {
                            Debug.LogWarning("empty  camp");
                        }
                    }, false);
                }
            }
        }
    }

    /// <summary>
    /// Looks only in the highest campaign that has any stored entry, whoever stored it. If the
    /// dictionary is empty, or this uid is absent there, it returns (Campaign.None, 0).
    /// </summary>
    private static CampaignLevelIndex GetFriendLastKnownPosition(FriendInfo thisFriendInfo)
    {
        Campaign maxCampaignFromList = GetMaxCampaignFromList(new List<Campaign>(friendsPositions.Keys));
        if (friendsPositions.ContainsKey(maxCampaignFromList) && friendsPositions[maxCampaignFromList].ContainsKey(thisFriendInfo.uid))
        {
            int lvl = friendsPositions[maxCampaignFromList][thisFriendInfo.uid];
            return new CampaignLevelIndex(maxCampaignFromList, lvl);
        }
        return new CampaignLevelIndex(Campaign.None, 0);
    }

    private static Campaign GetMaxCampaignFromListWithLevels(Dictionary<Campaign, CampaignInfo> levels)
    {
        Campaign result = Campaign.None;
        System.Collections.Generic.Dictionary<Campaign, CampaignInfo>.Enumerator enumerator = levels.GetEnumerator();
        while (enumerator.MoveNext())
        {
            System.Collections.Generic.KeyValuePair<Campaign, CampaignInfo> current = enumerator.Current;
            Campaign key = current.Key;
            CampaignInfo value = current.Value;
            if (value.levelScores != null && value.levelScores.Count > 0)
            {
                System.Collections.Generic.Dictionary<int, int>.Enumerator scoreEnumerator = value.levelScores.GetEnumerator();
                while (scoreEnumerator.MoveNext())
                {
                    System.Collections.Generic.KeyValuePair<int, int> scoreEntry = scoreEnumerator.Current;
                    int score = scoreEntry.Value;
                    if (score > 0 && result != key)
                    {
                        result = (Campaign)Math.Max((int)key, (int)result);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Keeps the largest enum value seen, starting from Campaign.None, so an empty sequence or
    /// values not above None return None.
    /// </summary>
    private static Campaign GetMaxCampaignFromList(System.Collections.Generic.IEnumerable<Campaign> campaigns)
    {
        Campaign result = Campaign.None;
        System.Collections.Generic.IEnumerator<Campaign> enumerator = campaigns.GetEnumerator();
        while (enumerator.MoveNext())
        {
            Campaign current = enumerator.Current;
            if (current > result)
            {
                result = current;
            }
        }
        return result;
    }


    /// <summary>
    /// Adds or overwrites the uid's level under that campaign; entries under other campaigns are
    /// kept, so one uid can appear under several campaigns.
    /// </summary>
    private static void SetFriendLastKnownPosition(FriendInfo thisFriendInfo, CampaignLevelIndex position)
    {
        Campaign campaign = position.campaign;
        if (!friendsPositions.ContainsKey(campaign))
        {
            friendsPositions.Add(campaign, new System.Collections.Generic.Dictionary<string, int>());
        }
        if (friendsPositions[campaign].ContainsKey(thisFriendInfo.uid))
        {
            friendsPositions[campaign][thisFriendInfo.uid] = position.levelIndex;
        }
        else
        {
            friendsPositions[campaign].Add(thisFriendInfo.uid, position.levelIndex);
        }
    }

    /// <summary>
    /// Marks a player or friend on the button for levelIndex, using MapMePrefab when me is true and
    /// MapFriendPrefab otherwise.
    /// </summary>
    void AddFriendToLevel(FriendInfo friendInfo, CampaignLevelIndex levelIndex, bool me = false)
    {
        // Read before the write on the next line; reversing the order would always return the new
        // position and the marker would never be added to the old button.
        CampaignLevelIndex lastFriendPos = GetFriendLastKnownPosition(friendInfo);
        SetFriendLastKnownPosition(friendInfo, levelIndex);

        var lastButton = GetLevelButton(lastFriendPos);
        var newButton = GetLevelButton(levelIndex);

        FriendButtonUnity prefab = MapFriendPrefab;
        if (me)
        {
            prefab = MapMePrefab;
        }

        if (newButton != null)
        {
            // When the old and new buttons differ, both get the marker: the old one with true and
            // the new one with false. When they match, or there is no old button, only the new one
            // gets it with true. If no button exists for the new index, it only logs.
            if (lastButton != null && lastButton != newButton)
            {
                lastButton.AddFriend(prefab, friendInfo, true, me);
                newButton.AddFriend(prefab, friendInfo, false, me);
            }
            else
            {
                newButton.AddFriend(prefab, friendInfo, true, me);
            }
        }
        else
        {
            Debug.Log("Not found buttonNew for level:" + levelIndex + "/" + lastFriendPos);
        }

    }

    /// <summary>
    /// Recomputes the resize factor and map size, then sets each scrollbar's thumb size to the
    /// visible share of the map on that axis.
    /// </summary>
    public void ResizeScreen()
    {
        GuiBase.UpdateResizeKoef(false);

        CampaignsMap.Resize();
        Vector2 screenSizePercent = CampaignsMap.GetScreenSizePercent();
        if (verticalScrollBar != null)
        {
            verticalScrollBar.barSize = screenSizePercent.y;
        }
        if (horizontalScrollBar != null)
        {
            horizontalScrollBar.barSize = screenSizePercent.x;
        }
        if (windowPanelUnlock != null)
        {
            windowPanelUnlock.Resize();
        }
    }
    /// <summary>
    /// Refreshes the unlock panel's resource display when the panel is assigned.
    /// </summary>
    public void UnlockScreenNotifyGoldChange()
    {
        if ((windowPanelUnlock != null))
        {
            windowPanelUnlock.NotifyResources();
        }
    }

    public void OnLoginFailed(string message)
    {
    }

    public void OnConnectionFailed(string errorMessage)
    {
        Debug.LogWarning(errorMessage);
    }

    public void OnAuthorizationSuccessSaveReady()
    {
    }

    /// <summary>
    /// Triggered through the integration service; refreshes global resource listeners and the
    /// unlock panel, as Awake does at startup.
    /// </summary>
    public void OnRubiesChanged()
    {
        GuiBase.UpdateResourceListeners();
        UnlockScreenNotifyGoldChange();
    }

    public void OnLoadFromBackup()
    {
    }

    public void OnFriendsReceived()
    {
    }

    public void OnPaymentSystemInit()
    {
        if (FriendList.GetInstance() != null)
        {
            FriendList.GetInstance().UpdateFriendSupported();
        }
    }

    private void Update()
    {
        Cheats();
    }

    /// <summary>
    /// Debug key handlers, active only when GlobalSetup.Cheats is set; each key is checked on its
    /// own every frame.
    /// </summary>
    private void Cheats()
    {
        if (!GlobalSetup.Cheats)
        {
            return;
        }
        if (Utils.GetKeyDown(KeyCode.F7, false, false, false))
        {
            EquipRandomItem.GenerateAllArtifacts();
        }
        if (Utils.GetKeyDown(KeyCode.F8, false, false, false))
        {
            Session.sessionPlayer.AddGold(10000);
            Session.sessionPlayer.NotifyGoldAndRubies();
        }
        if (Utils.GetKeyDown(KeyCode.F9, false, false, false))
        {
            // Reads the current ruby count from the integration service and writes it back plus
            // 10.
            int rubies = Session.IntegrationService.Get(WealthType.RUBIES);
            Session.IntegrationService.Set(WealthType.RUBIES, rubies + 10);
        }

        if (Utils.GetKeyDown(KeyCode.F11, false, false, false))
        {
            // F11 sets Insane difficulty, completes every level in the current campaign config,
            // saves to the server, and shows the final comix.
            Session.sessionPlayer.DifficultyLevel = DifficultyLevel.Insane;

            foreach (LevelConfig levelConfig in Session.CurrentCampaignConfig.Levels)
            {
                Session.sessionPlayer.CompleteLevel(levelConfig);
            }

            Session.SaveToServer(false, true, true);

            Session.ShowFinalComix();
        }

        if (Utils.GetKeyDown(KeyCode.F12, false, false, false))
        {
            Session.ChooseEndlessLevel();
            Session.LoadCurrentGameLevelOrComix();
        }
    }

    /// <summary>
    /// Maps the slider value inversely: a bar value of 0.25 becomes a vertical scroll percent of
    /// 0.75, and the horizontal percent is passed as null.
    /// </summary>
    public void VerticalScroll()
    {
        if (!ignoreCallbacks)
        {
            CampaignsMap.SetScrollPercent(null, 1 - UIProgressBar.current.value, false);
        }
    }

    public void HorizonatalScroll()
    {
        if (!ignoreCallbacks)
        {
            CampaignsMap.SetScrollPercent(UIProgressBar.current.value, null, false);
        }
    }

    /// <summary>
    /// Stops at the first button whose level index and campaign both match exactly; if none
    /// matches, nothing scrolls. Instant mode sets the scroll from the button's world position, and
    /// otherwise the map scrolls to the object.
    /// </summary>
    private void ScrollToLevel(CampaignLevelIndex index, bool instant = false)
    {
        foreach (LevelButtonNewUnity levelButton in levelButtonsList)
        {
            if (levelButton.levelIndex == index.levelIndex && levelButton.campaign == index.campaign)
            {
                if (instant)
                {
                    CampaignsMap.SetScrollAbsolute(levelButton.transform.position, true);
                }
                else
                {
                    CampaignsMap.ScrollToObject(levelButton.gameObject);
                }
                break;
            }
        }
    }


}
