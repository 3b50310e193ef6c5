/*
 * Hosts the scrollable world map and keeps a static instance that other menus use to fade it. The
 * map is either one campaign's map, chosen from the save's highest unlocked campaign, or a
 * combined CampaignMap prefab. ManualStart sizes the map, scrolls to the furthest unlocked level
 * and places the player and friends on level buttons. Friends' positions are fetched
 * asynchronously and remembered in a static per-campaign table that outlives the component, so a
 * marker can be placed on both its last known level and its new one.
 */
using System.Collections.Generic;
using UnityEngine;


public class WorldMap : MonoBehaviour
{
    public UIScrollView draggablePanel;
    public UIDragScrollView draggableCollider;
    public Transform TopAnchor;
    public GameObject Campaign1Map;
    public GameObject Campaign2Map;
    public GameObject Campaign3Map;
    public GameObject Campaign4Map;
    public GameObject Campaign5Map;
    public CampaignMap CampaignsMap;
    public FriendButton MapFriendPrefab;
    public FriendButton MapMePrefab;

    UITexture currentMapTexture;
    UIPanel currentMapPanel;
    Transform currentMap;
    Transform levelButtons;
    internal CampaignMap currentFullMap;
    List<LevelButtonNew> levelButtonsList = new List<LevelButtonNew>();

    TweenSliderValue horizontalSliderTween;
    TweenSliderValue verticalSliderTween;

    public UIPanel draggablePanelUIPanel;

    private static WorldMap instance;
    /// <summary>
    /// Campaign to player uid to level index; static, so it persists across map instances for the
    /// whole run.
    /// </summary>
    private static Dictionary<Campaign, Dictionary<string ,int>> friendsPositions = new Dictionary<Campaign, Dictionary<string, int>>();

    /// <summary>
    /// Scale applied to the level buttons so they follow the stretched map texture; it stays 1 in
    /// combined-map mode.
    /// </summary>
    internal float resizeKoef = 1.0f;

    public static void SetInstance(WorldMap newInstance)
    {
        instance = newInstance;
    }

    public static WorldMap GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Clears the static instance only if it still points here, so destroying an older map does not
    /// unregister a newer one that already ran Awake.
    /// </summary>
    void OnDestroy()
    {
        if (WorldMap.GetInstance() == this)
        {
            WorldMap.SetInstance(null);
        }
    }

    void Awake()
    {
        WorldMap.SetInstance(this);

        // Without a combined map, the single campaign prefab matching the save's highest unlocked
        // campaign is instantiated; with no save loaded, the menu is reloaded and the map is left
        // unbuilt.
        if (CampaignsMap == null)
        {
            if (Session.Save != null)
            {
                switch (Session.Save.GetMaxUnlockedCampaign())
                {
                    case Campaign.HumanCampaign:
                        currentMap = NGUITools.AddChild(draggablePanel.gameObject, Campaign1Map).transform;
                        break;
                    case Campaign.NatureCampaign:
                        currentMap = NGUITools.AddChild(draggablePanel.gameObject, Campaign2Map).transform;
                        break;
                    case Campaign.AliensCampaign:
                        currentMap = NGUITools.AddChild(draggablePanel.gameObject, Campaign3Map).transform;
                        break;
                    case Campaign.DemoCampaign:
                        currentMap = NGUITools.AddChild(draggablePanel.gameObject, Campaign4Map).transform;
                        break;
                    case Campaign.Update:
                        currentMap = NGUITools.AddChild(draggablePanel.gameObject, Campaign5Map).transform;
                        break;
                }
            }
            else
            {
                Session.LoadMenu();
                return;
            }

            // The prefab must contain children named Texture and LevelButtons and carry a UIPanel
            // on its root; inactive level buttons are included so they can still be found by
            // index.
            currentMapTexture = currentMap.FindChild("Texture").GetComponent<UITexture>();
            levelButtons = currentMap.FindChild("LevelButtons");
            currentMapPanel = currentMap.GetComponent<UIPanel>();

            foreach (LevelButtonNew lb in currentMap.GetComponentsInChildren<LevelButtonNew>(true))
            {
                levelButtonsList.Add(lb);
            }
        }
        else
        {
            var fullMap = NGUITools.AddChild(draggablePanel.gameObject, CampaignsMap.gameObject);
            currentFullMap = fullMap.GetComponent<CampaignMap>();
            levelButtonsList = currentFullMap.GetLevelButtonList();
        }
    }

    /// <summary>
    /// The panel is made transparent before activation so it does not appear at full opacity before
    /// the fade. ResizeWorldMap both sizes and scrolls, and old friend markers are cleared before
    /// new ones are added; the panel then tweens from alpha 0 to 1 over one second.
    /// </summary>
    internal void ManualStart()
    {
        draggablePanelUIPanel.alpha = 0;
        NGUITools.SetActive(this.gameObject, true);
        ResizeWorldMap();
        LevelButtonNew.ClearFriendsOnMap();
        AddFriendsToMap();

        TweenAlpha.Begin(draggablePanelUIPanel.gameObject, 1, 1).from = 0;
    }

    /// <summary>
    /// Fills Session.CurrentLevel if unset, then jumps without animation to the furthest unlocked
    /// level of any campaign; nothing happens without a player.
    /// </summary>
    void ScrollToNextLevel()
    {
        // Scrolls up to the latest available level
        if (Session.GetPlayer() != null)
        {
            if (Session.CurrentLevel == null)
            {
                Session.CurrentLevel = Session.GetPlayer().DetectNextUnlockedLevel();
            }
            CampaignLevelIndex campaignLevelIndex = Session.GetPlayer().GetMaxUnlockedLevelAndCampaign();
            ScrollToLevel(campaignLevelIndex, true);
        }
    }

    /// <summary>
    /// Animated scrolling tweens both scrollbars for 3 s per unit of distance in scrollbar space:
    /// moving from (0, 0) to (0.3, 0.4) covers 0.5, so 1.5 s with ease-out. Instant mode sets the
    /// bars and the drag amount directly. A missing button or missing scrollbars are only logged.
    /// </summary>
    public void ScrollToLevel(CampaignLevelIndex campaignLevelIndex, bool instant = false)
    {
        Debug.Log("Scrolling to:" + campaignLevelIndex + " instant" + instant);

        var level = GetLevelButton(campaignLevelIndex);
        if (level != null)
        {
            Vector2 v = level.Center(instant);
            float x = v.x;
            float y = v.y;
            if (draggablePanel.horizontalScrollBar != null && draggablePanel.verticalScrollBar != null)
            {
                if (instant)
                {
                    draggablePanel.horizontalScrollBar.value = x;
                    draggablePanel.verticalScrollBar.value = y;
                    draggablePanel.SetDragAmount(x, y, false);
                }
                else
                {
                    var dx = draggablePanel.horizontalScrollBar.value - x;
                    var dy = draggablePanel.verticalScrollBar.value - y;
                    var l = System.Math.Sqrt(dx * dx + dy * dy);
                    var tweenTime = (float)(3 * l);
                    horizontalSliderTween = TweenSliderValue.Begin(draggablePanel.horizontalScrollBar.gameObject, tweenTime,
                        x);
                    verticalSliderTween = TweenSliderValue.Begin(draggablePanel.verticalScrollBar.gameObject, tweenTime, y);
                    horizontalSliderTween.method = UITweener.Method.EaseOut;
                    verticalSliderTween.method = UITweener.Method.EaseOut;
                }
            }
            else
            {
                Debug.LogError("No scrollbars found!");
            }
        }
        else
        {
            Debug.LogError("Level not found:" + campaignLevelIndex);
        }
    }

    /// <summary>
    /// Delegates the lookup to LevelButtonNew over this map's button list; callers handle a null
    /// result.
    /// </summary>
    internal LevelButtonNew GetLevelButton(CampaignLevelIndex campaignLevelIndex, int subIndex = 0)
    {
        return LevelButtonNew.FindButtonByClosestIndex(campaignLevelIndex, subIndex, levelButtonsList);
    }

    /// <summary>
    /// Fits the map texture to the screen in GUI units, and comparing screen ratio w/h with the map
    /// ratio picks the scroll axis. For a 1280x720 screen, 1.78 beats the default 1280/5120 = 0.25,
    /// so the texture becomes 1280 wide and 1280/0.25 = 5120 tall, resizeKoef = 1280/1280 = 1, and
    /// scrolling is vertical with the horizontal bar hidden.
    /// </summary>
    internal void ResizeWorldMap()
    {
        if (currentFullMap == null)
        {
            float h = GuiBase.screenHeight/GuiBase.resizeKoef;
            float w = GuiBase.screenWidth/GuiBase.resizeKoef;
            float scrRatio = w/h;

            var fixedMap = true;

            if (fixedMap)
            {
                float mapH = 1280;
                float mapW = 5120;

                // A texture wider than tall switches the ratio to 1920/1280 = 1.5.
                if (currentMapTexture.mainTexture.width > currentMapTexture.mainTexture.height)
                {
                    mapH = 1920;
                    mapW = 1280;
                }

                float mapRatio = mapH/mapW;

                if (scrRatio > mapRatio)
                {
                    resizeKoef = w/mapH;
                    currentMapTexture.width = (int) w;
                    currentMapTexture.height = (int) (w/mapRatio);
                    draggablePanel.movement = UIScrollView.Movement.Vertical;
                    NGUITools.SetActive(draggablePanel.horizontalScrollBar.gameObject, false);
                    draggablePanel.scrollWheelFactor = 2;
                }
                else
                {
                    resizeKoef = h/mapW;
                    currentMapTexture.width = (int) (h*mapRatio);
                    currentMapTexture.height = (int) h;
                    draggablePanel.movement = UIScrollView.Movement.Horizontal;
                    NGUITools.SetActive(draggablePanel.verticalScrollBar.gameObject, false);
                    // The wheel factor's sign is flipped for horizontal scrolling.
                    draggablePanel.scrollWheelFactor = -2;
                }

                levelButtons.localScale = new Vector2(resizeKoef, resizeKoef);
            }

            // The drag collider is resized to the new texture size and centred on the panel, so
            // dragging works across the whole map.
            BoxCollider col = draggableCollider.GetComponent<BoxCollider>();
            col.center = new Vector3(0, 0, 0);
            col.size = new Vector3(GetCurrentMapWidth(), GetCurrentMapHeight(), 0);
        }
        else
        {
            currentFullMap.ScaleMap();
        }

        ScrollToNextLevel();
    }

    /// <summary>
    /// Offsets are zero for single-campaign maps; only the combined map reports its own.
    /// </summary>
    internal float GetCurrentMapXOffset()
    {
        if (currentFullMap == null)
        {
            return 0;
        }
        return currentFullMap.GetCurrentMapXOffset();
    }

    internal float GetCurrentMapYOffset()
    {
        if (currentFullMap == null)
        {
            return 0;
        }
        return currentFullMap.GetCurrentMapYOffset();
    }

    internal float GetCurrentMapWidth()
    {
        if (currentFullMap == null)
        {
            return currentMapTexture.width;
        }
        else
        {
            return currentFullMap.GetCurrentMapWidth();
        }
    }

    internal float GetCurrentMapHeight()
    {
        if (CampaignsMap == null)
        {
            return currentMapTexture.height;
        }
        else
        {
            return currentFullMap.GetCurrentMapHeight();
        }
    }

    public void FadeOut()
    {
        // Fading is a plain toggle of the top anchor, with no tween.
        NGUITools.SetActive(TopAnchor.gameObject, false);
    }

    public void FadeIn()
    {
        NGUITools.SetActive(TopAnchor.gameObject, true);
    }

    void AddFriendsToMap()
    {
        Debug.Log("AddFriendsToMap");
        Debug.Log("Session.GetPlayer() != null : " + (Session.GetPlayer() != null));
        Debug.Log("IntegrationService.IntegrationServiceExists() : " + IntegrationService.IntegrationServiceExists());
        Debug.Log("Session.IntegrationService.IsFriendsSupported() : " + (IntegrationService.IntegrationServiceExists() && Session.IntegrationService.IsFriendsSupported()));

        // Nothing is placed unless a player exists and the integration service both exists and
        // supports friends. The player's own marker goes first, at the furthest unlocked level,
        // using MapMePrefab.
        if (Session.GetPlayer() != null && IntegrationService.IntegrationServiceExists() && Session.IntegrationService.IsFriendsSupported())
        {
            var myInfo = Session.IntegrationService.GetMyInfo();
            var campaignLevelIndex = Session.GetPlayer().GetMaxUnlockedLevelAndCampaign();
            AddFriendToLevel(myInfo, campaignLevelIndex, true);

            Debug.Log("trying to add " + Session.IntegrationService.GetFriends().Count + " friends on map");

            foreach (var friend in Session.IntegrationService.GetFriends())
            {
                Debug.Log("Friend: " + friend.name);
                // Friend data arrives in a callback, possibly after this loop ends. Each friend is
                // put on the level after the last one recorded in their highest campaign, so
                // lastLevel 4 becomes index 5.
                if (friend.uid != myInfo.uid)
                {
                    friend.GetAdditionalData(
                        (response, thisFriendInfo) =>
                        {
                            Debug.Log("Got friend info response! Data: " + response);
                            if (response.campaigns != null)
                            {
                                var maxCampaign = GetMaxCampaignFromList(response.campaigns.levels.Keys);

                                // With no campaigns in the response, the maximum is Campaign.None,
                                // which is placed only if the response also holds a None key.
                                if (response.campaigns.levels.ContainsKey(maxCampaign))
                                {
                                    var maxCampaignInfo = response.campaigns.levels[maxCampaign];
                                    AddFriendToLevel(thisFriendInfo, new CampaignLevelIndex(maxCampaign, maxCampaignInfo.lastLevel + 1));
                                }
                            }
                        });
                }
            }
        }
    }

    /// <summary>
    /// Only the highest campaign in the whole table is searched, for any friend; a uid absent there
    /// yields (None, 0).
    /// </summary>
    private static CampaignLevelIndex GetFriendLastKnownPosition(FriendInfo thisFriendInfo) {
        var maxCampaign = GetMaxCampaignFromList(new List<Campaign>(friendsPositions.Keys));
        if (friendsPositions.ContainsKey(maxCampaign) && friendsPositions[maxCampaign].ContainsKey(thisFriendInfo.uid))
        {
            var position = friendsPositions[maxCampaign][thisFriendInfo.uid];
            return new CampaignLevelIndex(maxCampaign, position);
        }
        return new CampaignLevelIndex(Campaign.None, 0);
    }

    /// <summary>
    /// Relies on Campaign's underlying numeric order; an empty sequence, or one holding nothing
    /// above None, returns None.
    /// </summary>
    private static Campaign GetMaxCampaignFromList(IEnumerable<Campaign> campaigns)
    {
        Campaign maxCampaign = Campaign.None;
        foreach (var campaign in campaigns)
        {
            if (campaign > maxCampaign)
            {
                maxCampaign = campaign;
            }
        }
        return maxCampaign;
    }

    /// <summary>
    /// Adds the campaign table on first use and overwrites any previous index for the uid.
    /// </summary>
    private static void SetFriendLastKnownPosition(FriendInfo thisFriendInfo, CampaignLevelIndex position)
    {
        var campaign = position.campaign;
        if (!friendsPositions.ContainsKey(campaign))
        {
            friendsPositions.Add(campaign, new Dictionary<string, int>());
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

    void AddFriendToLevel(FriendInfo friendInfo, CampaignLevelIndex levelIndex, bool me = false)
    {
        // The old position must be read before the next line overwrites it. When the old and new
        // buttons differ, the marker is added to both, with the third argument true on the old
        // button and false on the new one; otherwise it is added once, with true.
        CampaignLevelIndex lastKnownPosition = GetFriendLastKnownPosition(friendInfo);
        SetFriendLastKnownPosition(friendInfo, levelIndex);
        LevelButtonNew oldRoot = GetLevelButton(lastKnownPosition);
        LevelButtonNew root = GetLevelButton(levelIndex);
        FriendButton prefab = MapFriendPrefab;
        if (me)
        {
            prefab = MapMePrefab;
        }
        if (root != null)
        {
            if (oldRoot != null && oldRoot != root)
            {
                oldRoot.AddFriend(prefab, friendInfo, true, me);
                root.AddFriend(prefab, friendInfo, false, me);
            }
            else
            {
                root.AddFriend(prefab, friendInfo, true, me);
            }
        }
        else
        {
            Debug.Log("Not found buttonNew for level:" + levelIndex + "/" + lastKnownPosition);
        }
    }
}
