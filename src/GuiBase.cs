/*
 * Runs the game's GUI from static members: it finds the scene's GuiBasePrefabs holder, exposes its
 * panels and roots, keeps the screen scale factor, and opens nearly every popup. Most Show and
 * Open methods follow the same steps. They fetch a prefab from PrefabLibrary, instantiate it with
 * NGUITools.AddChild under PopupPanel (or PopupPanelNoResize), configure it, set its onClose
 * callback and call StartAnimation. A few popups are kept in static fields and reused, so a second
 * request reconfigures the open one. The component instance only hooks Unity lifecycle events:
 * Awake resizes, Start ends the preload screen, and regaining focus refreshes resource listeners.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;
using Assets.Scripts._EntryPoint;
using OfferKind = OfferSetup.OfferKind;

/// <summary>
/// Apart from Awake, Start and OnApplicationFocus, every member is static and works without an
/// instance in the scene, but the panel properties need a GuiBasePrefabs object to exist.
/// </summary>
public class GuiBase : MonoBehaviour {
	internal bool pauseOnNGui = true;
	
	#region Variables definition
	/// <summary>
	/// Filled through AddResourceListener and RemoveResourceListener. List.Add accepts the same
	/// listener twice, and Remove takes out only the first match, so a listener added twice is
	/// notified twice until it is removed twice.
	/// </summary>
	public static List<IResourcesListener> ResourceListeners = new List<IResourcesListener>();
	
	/// <summary>
	/// Backing field for GuiCamera. The getter can fill it by waking the prefabs holder.
	/// </summary>
	private static Camera guiCamera;
	
	public static Camera GuiCamera3D;
	/// <summary>
	/// Screen scale relative to a 1280x720 layout. It stays 1 until UpdateResizeKoef runs, and
	/// SetGuiMatrix applies it to IMGUI.
	/// </summary>
	public static float resizeKoef = 1;
	/// <summary>
	/// Created on the first ShowArtifactMenuPopup call and reused after that. Unity's null check
	/// also treats a destroyed popup as null, so a destroyed popup is re-created.
	/// </summary>
	private static ArtifactMenuPopup artifactMenuPopup;
	
	/// <summary>
	/// Holds the window from the latest OpenPaymentWindow call. Each call replaces the reference
	/// with a new instance.
	/// </summary>
	internal static BuyScreenNew paymentWindow;
	/// <summary>
	/// Reused by ShowDifficultySelectorOrLoadLevel so that repeated requests reconfigure one
	/// selector instead of stacking new ones.
	/// </summary>
	private static DifficultySelectorPopupNew  difficultySelector;
	
	/// <summary>
	/// Set in the static constructor and in UpdateResizeKoef only. When a ScreenManager handles the
	/// resize, these fields keep their earlier values.
	/// </summary>
	internal static float screenWidth;
	internal static float screenHeight;
		
	/// <summary>
	/// The action at index 0 belongs to the popup currently on screen. The entries after it wait
	/// for RunPopupQueue.
	/// </summary>
	private static List<Action> PopupQueue = new List<Action>();
	/// <summary>
	/// Read through the GuiPrefabs property, which searches the scene whenever this is null.
	/// </summary>
	static GuiBasePrefabs guiPrefabs;
	/// <summary>
	/// Stays in this field while its popup exists. The popup-blocked and share flows close each
	/// other through these two references.
	/// </summary>
	private static WaitingForSharePopup waitingForSharePopup;
	private static PopupBlockedPopup popupBlockedPopup;
	/// <summary>
	/// Holds the most recent skill pick panel, so that opening a new one first terminates the old
	/// one.
	/// </summary>
	private static SkillPickPanel skillPickPanel;
	private static WaitingRubyPopup waitingRubyPopup;
	/// <summary>
	/// When set, ResizeScreen hands the work to it and skips UpdateResizeKoef.
	/// </summary>
	public static ScreenManager screenManager = null;
	
	public delegate void OnLanguageChange();
	public static OnLanguageChange onLanguageChange;
	#endregion
		
	/// <summary>
	/// Runs once, before the first use of any static member. It records the screen size as a
	/// fallback and routes LanguageUtils language updates to UpdateLanguage, which passes them on
	/// to the prefabs holder.
	/// </summary>
	static GuiBase()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		LanguageUtils.UpdateLanguageCallback = UpdateLanguage;
			
	}
	#region Public static properties
	/// <summary>
	/// The getter wakes the prefabs holder by hand only while the camera field is still null and a
	/// holder can be found, then returns whatever the field holds after that call.
	/// </summary>
	public static Camera GuiCamera
	{
		get 
		{
			if (guiCamera == null && GuiPrefabs != null)
				GuiPrefabs.ManualAwake();
			
			return guiCamera; 
		}
		// The setter points NGUITools.GetBaseCamera at a lambda that reads the static field at
		// call time. Later assignments therefore reach NGUI without replacing the lambda again.
		set
		{
			guiCamera = value;
			
			NGUITools.GetBaseCamera = () => {
				return guiCamera;
			};
		}
	}
	
	/// <summary>
	/// These pass-through properties read GuiPrefabs. If no GuiBasePrefabs exists in the scene, the
	/// property returns null and reading the member throws NullReferenceException.
	/// </summary>
	protected internal static GameObject PanelCenter {
		get  { return GuiPrefabs.PanelCenter; }
	}
	protected internal static GameObject PanelCenterNoResize {
		get  { return GuiPrefabs.PanelCenterNoResize; }
	}	
	protected internal static GameObject PanelCenter3D {
		get  { return GuiPrefabs.PanelCenter3D; }
	}	
	protected internal static GameObject PopupPanel {
		get  { return GuiPrefabs.PopupPanel; }
	}	
	protected internal static GameObject PopupPanelNoResize{
		get  { return GuiPrefabs.PopupPanelNoResize; }
	}	

	protected internal static UIRoot UIRoot2D {
		get  { return GuiPrefabs.uiRoot2D; }
	}

	protected internal static UIRoot UIRoot3D {
		get  { return GuiPrefabs.uiRoot3D; }
	}
	
	/// <summary>
	/// Stored in PlayerPrefs as an int. A missing key defaults to 1 (shown), and any nonzero value
	/// counts as true.
	/// </summary>
	internal static bool ShowShortcuts {
		get
		{
			return PlayerPrefs.GetInt("ShowShortcuts", 1) != 0;
		}
		// The setter saves PlayerPrefs at once and then syncs every shortcut object, so the change
		// shows immediately and survives a restart.
		set
		{
			PlayerPrefs.SetInt("ShowShortcuts", value ? 1 : 0);
			PlayerPrefs.Save();
			SyncShortCuts();
		}
	}
	
	/// <summary>
	/// Passing true to GetComponentsInChildren also includes inactive children. Shortcut objects
	/// that are hidden now are therefore updated before they reappear.
	/// </summary>
	internal static void SyncShortCuts()
	{
		ShortCutObject[] scos = UIRoot2D.GetComponentsInChildren<ShortCutObject>(true);
		foreach(ShortCutObject sco in scos)
			if(sco != null)
				sco.Sync();
	}
	
	/// <summary>
	/// Rounds half the width up. For example, a width of 1367 gives 683.5, which becomes 684. The
	/// Float variants keep 683.5.
	/// </summary>
	internal static int ScreenWidthDiv2 {
		get{
			return (int)Mathf.Ceil(Screen.width * 1f / 2);
		}	
	}
	
	internal static int ScreenHeightDiv2 {
		get{
			return (int)Mathf.Ceil(Screen.height * 1f / 2);
			
		}	
	}
	
	internal static float ScreenWidthDiv2Float {
		get{
			return Screen.width * 1f / 2;
		}	
	}
	
	internal static float ScreenHeightDiv2Float {
		get{
			return Screen.height * 1f / 2;
			
		}	
	}
	#endregion
	
	public static void UpdateLanguage()
	{
		GuiPrefabs.UpdateLanguage();
	}

	/// <summary>
	/// FindObjectsOfType returns only active objects. When it finds no UIRoot, the method loads the
	/// "ui/UIRoot" prefab from Resources and adds it at scene root level (parent null) under the
	/// name "!UIRoot". When at least one root exists, it does nothing.
	/// </summary>
	public static void CheckOrAddUIRoot() {
		List<UIRoot> list = new List<UIRoot>();
        foreach (UIRoot root in UnityEngine.Object.FindObjectsOfType(typeof(UIRoot))) {
			list.Add(root);
		}
		if (list.Count == 0) {
			Transform uiTrans = NGUITools.AddChild(null, Resources.Load("ui/UIRoot") as GameObject).transform;
			uiTrans.name = "!UIRoot";
		}
		else {
		}
	}
	
	#region Static method. We need to make sure widgets points to right resourceHolder after scene reloading
	/// <summary>
	/// Unity's overloaded null check also catches a holder destroyed by a scene reload, which
	/// triggers a new search. If several holders exist, each loop pass overwrites the field, so the
	/// last one returned wins. If none exists, the property stays null.
	/// </summary>
	internal static GuiBasePrefabs GuiPrefabs {
		get{
			if (guiPrefabs == null)
				foreach (GuiBasePrefabs prefabs in UnityEngine.Object.FindObjectsOfType(typeof(GuiBasePrefabs)))
                    GuiPrefabs = prefabs;
			
			return guiPrefabs;
		}
		set {
			guiPrefabs = value;
		}
	}
	#endregion
	#region Awake and Start
	void Awake()
	{
		ResizeScreen();
	}

	/// <summary>
	/// Ends any preload screen left from loading once this GUI has started. The callback is null,
	/// so nothing extra runs.
	/// </summary>
	void Start()
	{
		StopPreload();
	}
	#endregion
	
	#region Resize
	/// <summary>
	/// Either the ScreenManager or UpdateResizeKoef recalculates the layout, never both.
	/// </summary>
	public static void ResizeScreen()
	{
		if (screenManager != null)
		{
			screenManager.ResizeScreen();
		}
		else
		{
			UpdateResizeKoef();
		}
	}
	#endregion
	#region I/O operations. Make the game feel alive and responsive
	
	/// <summary>
	/// Reuses the existing PreloadScreen singleton or instantiates one under the 2D UI root. It
	/// reads the guiPrefabs field directly, so the holder must already have been resolved through
	/// GuiPrefabs. The new callback replaces any earlier one.
	/// </summary>
	public static void StartPreload(Action onAnimationCompleted)
	{
		PreloadScreen preloadScreen = PreloadScreen.instance;
				
		if (PreloadScreen.instance == null)
		{
			preloadScreen = NGUITools.AddChild(GuiBase.UIRoot2D.gameObject, guiPrefabs.preloadScreen.gameObject).GetComponent<PreloadScreen>();
		}
		
		preloadScreen.onAnimationCompleted = onAnimationCompleted;
		preloadScreen.StartAnimation();
	}
	
	/// <summary>
	/// With no preload screen, the callback runs synchronously before the method returns. Otherwise
	/// it is stored as the finish callback, and the screen is told to end after a 0.1 second
	/// timeout.
	/// </summary>
	public static void StopPreload(Action onAnimationCompleted = null)
	{
		PreloadScreen preloadScreen = PreloadScreen.instance;
		
		if (PreloadScreen.instance == null)
		{
			if(onAnimationCompleted != null) {
				onAnimationCompleted();
			}
		}
		else
		{
			Debug.Log("StopPreload");		
			preloadScreen.onAnimationFinishCompleted = onAnimationCompleted;
			preloadScreen.SetEndTimeout(0.1f);
		}
	}
	#endregion
	#region Resizing and Repositioning
	/// <summary>
	/// The scale is the smaller of the two axis ratios, so the 1280x720 layout always fits. For
	/// example, 1920x1080 gives min(1.5, 1.5) = 1.5, and 1920x720 gives min(1.5, 1.0) = 1.0. The
	/// friend list, when present, is resized to match.
	/// </summary>
	internal static void UpdateResizeKoef(bool hasBottomPanel = false)
	{
		screenHeight = Screen.height;
		screenWidth = Screen.width;
		resizeKoef = Math.Min((screenWidth / 1280.0f), (((screenHeight)) / 720.0f));
		FriendList friendList = FriendList.GetInstance();
		if (friendList != null)
		{
			friendList.Resize();
		}
	}
	#endregion
	#region updates on resources and focus changes
	public static void AddResourceListener(IResourcesListener resourcesListener)
	{
		ResourceListeners.Add(resourcesListener);
	}
	
	public static void RemoveResourceListener(IResourcesListener resourcesListener)
	{
		ResourceListeners.Remove(resourcesListener);
	}
		
	/// <summary>
	/// Only regaining focus triggers a refresh. Losing focus does nothing.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
			UpdateResourceListeners();
	}
	
	/// <summary>
	/// The loop runs over a copy, so a listener can add or remove listeners inside UpdateResources
	/// without the List enumerator throwing InvalidOperationException.
	/// </summary>
	public static void UpdateResourceListeners()
	{
		List<IResourcesListener> listToNotify = new List<IResourcesListener>(ResourceListeners);
		
		foreach (var resourcesListener in listToNotify) // ReSharper disable once ImplicitlyCapturedClosure
			resourcesListener.UpdateResources();
		
		// The game logic hears about gathered resources after all listeners, and only while a game
		// logic object exists.
		if (The.gameLogic != null)
			The.gameLogic.gui.NotifyResourcesGathered();
	}
	#endregion
	
	/// <summary>
	/// Sends gifts only when they are allowed right now. If gifts are possible in general but not
	/// yet, the timer popup is shown; otherwise the invite popup is shown. The action becomes the
	/// close callback in both cases.
	/// </summary>
	public static void SendMassGift(Action action = null)
	{
		if (Session.IntegrationService.LoginData.CanGiftsBeSentNow)
		{
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SendMassGiftPopup));
			SendMassGiftPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<SendMassGiftPopup>();
			popup.ReloadFriends();
			popup.onClose = action;
			popup.StartAnimation();
			
		}
		else
		{
			ShowDefaultIngamePopup(action, Session.IntegrationService.LoginData.CanGiftsBeSentInGeneral ? typeof(GiftNotSentTimerPopup) : typeof(GiftNotSentInvitePopup));
		}
	}

	public static void ShowLeaguesPopup()
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(LeaguesPopup));
		LeaguesPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<LeaguesPopup>();
		popup.StartAnimation();
	}

	public static void ShowCheckAssetsLoadedPopup(System.Action onComplete) {
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(CheckAssetsLoadedPopup));
		CheckAssetsLoadedPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<CheckAssetsLoadedPopup>();
		popup.SetOnCompleteAction(onComplete);
		popup.StartAnimation();
    }

	/// <summary>
	/// If the network pack is not loaded, this method passes itself as the completion action. The
	/// pack check then runs again when the assets popup completes, and it shows that popup again if
	/// the pack is still missing.
	/// </summary>
	public static void ShowSkirmishPopup()
	{
		if (!AssetBundleLoader.IsPackLoaded(Pack.Network))
        {
			ShowCheckAssetsLoadedPopup(ShowSkirmishPopup);
			return;
		}
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SkirmishPopup));
		SkirmishPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<SkirmishPopup>();
		popup.StartAnimation(); 
	}
	
	/// <summary>
	/// The bonus is set before StartAnimation, so the popup has its data before it appears.
	/// </summary>
	public static void ShowDailyPopup(BonusResponse bonusResponse, Action onCloseAction)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(DailyBonusPopup));
		
		DailyBonusPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<DailyBonusPopup>();
		popup.SetBonus(bonusResponse);
		popup.onClose = onCloseAction;
		popup.StartAnimation();
	}
	
	/// <summary>
	/// The ruby, gold, stars, artifact and life bonus popups all follow this pattern and differ
	/// only in the popup type they open.
	/// </summary>
	public static void ShowBonusRubyPopup(BonusResponse bonusResponse, Action updateDailyBonus)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(BonusPopupRuby));
		
		BonusPopupRuby popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<BonusPopupRuby>();
		popup.SetBonus(bonusResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation();
	}
	
	public static void ShowBonusGoldPopup(BonusResponse bonusResponse, Action updateDailyBonus)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(BonusPopupGold));
		
		BonusPopupGold popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<BonusPopupGold>();
		popup.SetBonus(bonusResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation();
	}
	
	public static void ShowBonusStarsPopup(BonusResponse bonusResponse, Action updateDailyBonus)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(BonusPopupStars));
		
		BonusPopupStars popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<BonusPopupStars>();
		popup.SetBonus(bonusResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation();
	}
	
	public static void ShowBonusArtifactPopup(BonusResponse bonusResponse, Action updateDailyBonus)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(BonusPopupArtifact));
		
		BonusPopupArtifact popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<BonusPopupArtifact>();
		popup.SetBonus(bonusResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation();
	}
	
	public static void ShowBonusLifePopup(BonusResponse bonusResponse, Action updateDailyBonus)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(BonusPopupLife));
		
		BonusPopupLife popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<BonusPopupLife>();
		popup.SetBonus(bonusResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation();
	}

	/// <summary>
	/// Works for any registered popup type and configures only onClose. PrefabLibrary must have a
	/// prefab for the type, and that prefab must carry an IngamePopup component.
	/// </summary>
	public static void ShowDefaultIngamePopup(System.Action close, Type type)	{
		IngamePopup prefab = PrefabLibrary.GetPopup(type);
		IngamePopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<IngamePopup>();
		popup.onClose = close;
		popup.StartAnimation();		
	}
	
	/// <summary>
	/// Uses the same gift rules as SendMassGift, but targets one friend.
	/// </summary>
	public static void SendGiftPopup(Action onClose, FriendInfo friendInfo)
	{
		if (Session.IntegrationService.LoginData.CanGiftsBeSentNow)
		{
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SendGiftPopup));
			SendGiftPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<SendGiftPopup>();
			
			popup.SetFriendInfo(friendInfo);
			popup.onClose = onClose;
			popup.StartAnimation();
		}
		else
		{
			ShowDefaultIngamePopup(onClose, Session.IntegrationService.LoginData.CanGiftsBeSentInGeneral ? typeof(GiftNotSentTimerPopup) : typeof(GiftNotSentInvitePopup));
		}
	}
	
	public static void ShowProfilePanelPopup(Action close = null)
	{
		IngamePopup  prefab = PrefabLibrary.GetPopup(typeof(ProfilePanel));
		ProfilePanel popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<ProfilePanel>();
		popup.UpdateData();
		popup.onClose = close;
		popup.StartAnimation();
	}

	/// <summary>
	/// The gold amount defaults to 1 and is set together with the description key. onConvert is
	/// assigned before StartAnimation and onClose after it.
	/// </summary>
	public static void OpenGoldPaymentWindow(int gold = 1, string descrKey = null, Action onClose = null, Action onConvert = null) {
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(BuyGoldScreenNew));
		var popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<BuyGoldScreenNew>();
        popup.onConvert = onConvert;
		popup.SetGold(gold);
		popup.SetDescrKey(descrKey);
		popup.StartAnimation();
		popup.onClose = onClose;
	}
	
	public static void OpenGoldBigPaymentWindow( Action onClose = null, Action onConvert = null) {
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(BuyGoldBigScreenNew));
		var popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<BuyGoldBigScreenNew>();
		popup.StartAnimation();
		popup.onClose = onClose;
		popup.onConvert = onConvert;
	}
	
	public static void OpenBuyStarsPopup( Action onClose = null, Action onConvert = null) {
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(BuyStarsScreenPopup));
		var popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<BuyStarsScreenPopup>();
		popup.StartAnimation();
		popup.onClose = onClose;
		popup.onConvert = onConvert;
	}
	
	public static void OpenPaymentWindow(Action onClose = null) {
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(BuyScreenNew));
		paymentWindow = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<BuyScreenNew>();
		paymentWindow.StartAnimation();
		paymentWindow.onClose = onClose;
	}
	
	
	/// <summary>
	/// The comparison is strict. With MaxLives 5, three lives open the LifePopup for the missing
	/// lives, while five lives open the VipPopup.
	/// </summary>
	public static void ShowLifeAndVipPopup(Action onClose = null)	
	{
		if (RubySetup.MaxLives > Session.IntegrationService.Get(WealthType.LIVES))
		{
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(LifePopup));
			LifePopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<LifePopup>();
			popup.SetMissingLives();
			popup.onClose = onClose;
			popup.StartAnimation();			
		}
		else 
		{
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(VipPopup));
			VipPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<VipPopup>();
			popup.onClose = onClose;
			popup.SetText();
			popup.StartAnimation();		
		}
	}

	/// <summary>
	/// Resolves which campaign applies, makes sure it is unlocked and that the player has lives,
	/// and then opens the upgrade screen, the difficulty selector or the level itself. The level's
	/// own campaign overrides the session's current campaign, and Campaign.None remains when both
	/// are null.
	/// </summary>
	public static void ShowDifficultySelectorOrLoadLevel(LevelConfig currentLevelConfig, bool loadUnlockScreen = false)
	{
		Campaign campaign = Campaign.None;
		if(Session.CurrentCampaignConfig != null)
			campaign = Session.CurrentCampaignConfig.Campaign;

		if(currentLevelConfig != null)
			campaign = currentLevelConfig.Campaign;


		if (Session.sessionPlayer.IsCampaignAvailable(campaign))
		{
			// The upgrade screen opens when the caller asks for it and the player may see it, or
			// when there is no level config at all. A null level therefore never reaches the
			// level-loading branches below.
			if ((loadUnlockScreen && Session.sessionPlayer.CanShowUpgradeScreen()) || currentLevelConfig == null)
			{
				// Session.SoftSave runs only when StartCampaign returns true.
				if(Session.sessionPlayer.StartCampaign()){
					Session.SoftSave();
				}
				Session.LoadScene("UpgradeScreen", false);
				
			}
			else if (Session.IntegrationService.IsLivesOk())
			{
				// A level whose default difficulty is Unused needs the player to choose a
				// difficulty. Any other value is applied directly and the level loads.
				if (currentLevelConfig.DefaultDifficulty == Difficulty.Unused)
				{
					// An index at or past the end of the campaign's level list means no level is
					// left. For example, with 10 levels, index 10 shows the completion message
					// instead of the selector.
					if (currentLevelConfig.Index >= CampaignSetup.Campaigns[currentLevelConfig.Campaign].Levels.Count)
					{
					    Debug.Log(currentLevelConfig.Index  + " <= " +  CampaignSetup.Campaigns[currentLevelConfig.Campaign].Levels.Count);
						ConfirmPopup("You Have Completed The Game!");
					}
					else
					{
					    if (difficultySelector == null)
					    {
						    IngamePopup prefab = PrefabLibrary.GetPopup(typeof(DifficultySelectorPopupNew));
 						    difficultySelector = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<DifficultySelectorPopupNew>();
					    }
					    difficultySelector.localPlayer = Session.sessionPlayer;
					    difficultySelector.SetLevel(currentLevelConfig);
					    // Closing the selector returns the main menu to its Main state, but only
					    // when a main menu instance exists.
					    difficultySelector.onClose = () => {
						    if(MainMenu.GetInstance() != null)
						    {
							    MainMenu.GetInstance().SetState(MainMenu.MainMenuState.Main);
						    }
					    };
					    difficultySelector.StartAnimation();
					}
				}
				else
				{
					// Saves progress, both locally and through SaveProgressToServerIfNeeded,
					// before the level loads.
					Session.sessionPlayer.DifficultyLevel = currentLevelConfig.DefaultDifficulty;
                    if(Session.sessionPlayer.StartCampaign()){
					    Session.SoftSave();
                    }
                    Session.SaveProgressToServerIfNeeded();
					Session.LoadLevel(currentLevelConfig);
				}
			}
			else
			{
				// The retry checks lives again on close and calls back in without
				// loadUnlockScreen, so the retry never opens the upgrade screen on that flag
				// alone.
				ShowLifeAndVipPopup(() => {
					if (Session.IntegrationService.IsLivesOk())
						ShowDifficultySelectorOrLoadLevel(currentLevelConfig);
				});
			}
		}
		else {
			// Re-enters only if the campaign became available while the popup was open. Otherwise,
			// closing the popup ends the flow.
			ShowCampaignUnlockPopup(campaign,  () => {
				if (Session.sessionPlayer.IsCampaignAvailable(campaign))
					ShowDifficultySelectorOrLoadLevel(currentLevelConfig);
			});
		}
	}

	public static void ShowCampaignUnlockPopup(Campaign campaign, Action action = null) {

		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(CampaignUnlockPopup));
		CampaignUnlockPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<CampaignUnlockPopup>();
		popup.SetCampaign(campaign);
		popup.onClose = action;
		popup.StartAnimation();
		
	}
	
	/// <summary>
	/// A level above 1 shows the upgrade text with the blue icon. Level 1 or lower shows the unlock
	/// text with the orange icon. Closing the popup updates the things that depend on the unit at
	/// that level.
	/// </summary>
	public static void ShowShareUnitPopup(MonsterKind monsterKind, int currentLevel) 
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(ArtifactPopup));

		
		ArtifactPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<ArtifactPopup>();
		
		popup.SetUnit(monsterKind, currentLevel);
		
		if (currentLevel > 1)
			popup.SetText(ArtifactPopup.PopupType.MonsterUpgrade, Localization.Get("UnitUpgradeDone"), string.Format(Localization.Get("UnitUpgradeDoneDescr")), "sharpen-blue");
		else 
			popup.SetText(ArtifactPopup.PopupType.MonsterUnlock, Localization.Get("UnitUnlockDone"), string.Format(Localization.Get("UnitUnlockDoneDescr")), "sharpen-orange");
		
		popup.onClose = delegate(){
			DefaultUnlockButton.UpdateDependenciesGeneric(new SomeKind(monsterKind), currentLevel);
		};
		popup.StartAnimation();
	}

	/// <summary>
	/// Follows the same level rule as the unit share popup, but for spells.
	/// </summary>
	public static void ShowShareSpellPopup(SpellKind spellKind, int currentLevel) 
	{

		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(ArtifactPopup));

		
		ArtifactPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<ArtifactPopup>();
		
		popup.SetSpell(spellKind, currentLevel);
		
		if (currentLevel > 1)
			popup.SetText(ArtifactPopup.PopupType.SpellUpgrade, Localization.Get("SpellUpgradeDone"), string.Format(Localization.Get("SpellUpgradeDoneDescr")), "sharpen-blue");
		else 
			popup.SetText(ArtifactPopup.PopupType.SpellUnlock, Localization.Get("SpellUnlockDone"), string.Format(Localization.Get("SpellUnlockDoneDescr")), "sharpen-orange");
		
		popup.onClose = delegate(){
			DefaultUnlockButton.UpdateDependenciesGeneric(new SomeKind(spellKind), currentLevel);
		};
		popup.StartAnimation();
	}
	
	/// <summary>
	/// Follows the same level rule as the unit share popup, but for buildings.
	/// </summary>
	public static void ShowShareBuildingPopup(BuildingKind buildingKind, int currentLevel) 
	{

		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(ArtifactPopup));
		
		ArtifactPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<ArtifactPopup>();
		
		popup.SetBuilding(buildingKind, currentLevel);
		
		if (currentLevel > 1)
			popup.SetText(ArtifactPopup.PopupType.BuildingUpgrade, Localization.Get("BuildingUpgradeDone"), string.Format(Localization.Get("BuildingUpgradeDoneDescr")), "sharpen-blue");
		else 
			popup.SetText(ArtifactPopup.PopupType.BuildingUnlock, Localization.Get("BuildingUnlockDone"), string.Format(Localization.Get("BuildingUnlockDoneDescr")), "sharpen-orange");
		
		popup.onClose = delegate(){
			DefaultUnlockButton.UpdateDependenciesGeneric(new SomeKind(buildingKind), currentLevel);
		};
		popup.StartAnimation();
	}	
	
	/// <summary>
	/// The general artifact popup behind the sharpen, repair and sell flows. showRepair, showShare
	/// and onRepairSuccess are used only by callers that need them.
	/// </summary>
	public static void ShowArtifactPopup(Artifact artifact, Action close, ArtifactPopup.PopupType popupType, string header, string descr, string iconName, bool showRepair = false, bool showShare = false, Action onRepairSuccess = null)
	{

		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(ArtifactPopup));
		ArtifactPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<ArtifactPopup>();
		popup.SetArtifact(artifact);
		popup.onClose = close;
		popup.onRepairSuccess = onRepairSuccess;
		popup.SetText(popupType, header, descr, iconName, showRepair, showShare);
		
		popup.StartAnimation();		
	}
	
	/// <summary>
	/// Opens only if at least one of the four collections has an entry. When all are null or empty,
	/// nothing is shown and close is never invoked.
	/// </summary>
	public static void ShowNewItemsPopup(PopupEventType popupEventType, Dictionary<BuildingKind, int> newBuildings = null,
		Dictionary<SpellKind, int> newSpells = null, Dictionary<MonsterKind, int> newUnits = null, List<Artifact> artifactList = null, Action close = null)
	{
		if ((newBuildings != null && newBuildings.Count > 0) ||
		    (newSpells != null && newSpells.Count > 0) ||
		    (newUnits != null && newUnits.Count > 0) ||
		    (artifactList != null && artifactList.Count > 0))
		{
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(NewItemsPopup));
			NewItemsPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<NewItemsPopup>();
			popup.SetType(popupEventType);
			popup.buildingList = newBuildings;
			popup.spellList = newSpells;
			popup.unitList = newUnits;
			popup.artifactList = artifactList;
			popup.StartAnimation();
			popup.onClose = close;
		}
	}
	
	/// <summary>
	/// Only an owned artifact opens the cached menu. For an artifact the player does not own, a
	/// warning is logged and its new-item kind is refreshed instead. A null artifact only logs.
	/// </summary>
	public static void ShowArtifactMenuPopup(Artifact art) 
	{
		if (art != null)
		{
			if (art.IsOwnedBy(Session.GetPlayer()))
			{
				IngamePopup prefab = PrefabLibrary.GetPopup(typeof(ArtifactMenuPopup));
				if (artifactMenuPopup == null)
				{
					artifactMenuPopup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<ArtifactMenuPopup>();
				}
				
				artifactMenuPopup.SetArtifact(art);
				artifactMenuPopup.StartAnimation();
			}
			else
			{
				Debug.LogWarning("Error! |Not owning artifact: " + art);
				ArtifactItemSlots.UpdateArtifactNewItemKind(art);
			}
		}
		else
		{
			Debug.Log("Artifact is null");
		}
	}
	
	/// <summary>
	/// A null shop artifact shows nothing. The slot and position defaults mean no target slot was
	/// chosen.
	/// </summary>
	public static void ShowArtifactBuyPopup(ArtifactInShop art, ArtifactShopItemSlot artifactShopItemSlot, ArtifactSlot artifactSlot = ArtifactSlot.None, int artifactSlotPos = 0) 
	{
		if (art != null)
		{
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(ArtifactBuyPopup));
			ArtifactBuyPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<ArtifactBuyPopup>();
			popup.SetArtifactInShop(art, artifactSlot, artifactSlotPos);
			popup.SetArtifactInShopSlot(artifactShopItemSlot);
			popup.StartAnimation();
		}
	}

	/// <summary>
	/// The small unit, building and spell popups attach to PopupPanelNoResize, so the screen scale
	/// does not resize them.
	/// </summary>
	public static void ShowSmallUnitPopup(MonsterKind monsterKind, SessionPlayer player, Action action = null)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SmallUnitPopup));
		SmallUnitPopup popup = NGUITools.AddChild(GuiBase.PopupPanelNoResize, prefab.gameObject).GetComponent<SmallUnitPopup>();
		popup.SetPlayer(player);
		popup.SetMonsterKind(monsterKind);
		popup.onClose = action;
		popup.StartAnimation();
	}
	
	public static void ShowSmallUnitInfoPopup(MonsterKind monsterKind, SessionPlayer player, int currentLevel, Action onCloseAction = null)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SmallUnitInfoPopup));
		SmallUnitInfoPopup popup = NGUITools.AddChild(GuiBase.PopupPanelNoResize, prefab.gameObject).GetComponent<SmallUnitInfoPopup>();
		popup.SetPlayer(player);
		popup.SetLevel(currentLevel);
		popup.SetMonsterKind(monsterKind);
		popup.onClose = onCloseAction;
		popup.StartAnimation();
	}
	
	public static void ShowSmallBuildingInfoPopup(BuildingKind buildingKind, SessionPlayer player, int currentLevel, Action onCloseAction = null)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SmallBuildingInfoPopup));
		SmallBuildingInfoPopup popup = NGUITools.AddChild(GuiBase.PopupPanelNoResize, prefab.gameObject).GetComponent<SmallBuildingInfoPopup>();
		popup.SetPlayer(player);
		popup.SetLevel(currentLevel);
		popup.SetBuildingKind(buildingKind);
		popup.onClose = onCloseAction;
		popup.StartAnimation();
	}
	
	public static void ShowSmallBuildingPopup(BuildingKind buildingKind,  SessionPlayer player, Action action = null) 
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SmallBuildingPopup));
		SmallBuildingPopup popup = NGUITools.AddChild(GuiBase.PopupPanelNoResize, prefab.gameObject).GetComponent<SmallBuildingPopup>();
		popup.SetPlayer(player);                                                     
		popup.SetBuildingKind(buildingKind);
		popup.onClose = action;
		popup.StartAnimation();
	}	
	
	
	public static void ShowSmallSpellPopup(SpellKind spellKind,  SessionPlayer player, Action action = null) {
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SmallSpellPopup));
		SmallSpellPopup popup = NGUITools.AddChild(GuiBase.PopupPanelNoResize, prefab.gameObject).GetComponent<SmallSpellPopup>();
		popup.SetPlayer(player);
		popup.SetSpellKind(spellKind);
		popup.onClose = action;
		popup.StartAnimation();
	}
	
	/// <summary>
	/// Unlike the other small popups, this one goes under the resizing PopupPanel.
	/// </summary>
	public static void ShowSmallItemPopup(string spriteName, string text, Action action = null) {
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SmallItemPopup));
		SmallItemPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<SmallItemPopup>();
		popup.SetItem(spriteName, text);
		popup.onClose = action;
		popup.StartAnimation();
	}
	
	public static void ShowStatisticsPopup(StatisticsFinishState finishState, Action onClose, Action onPrepare, Action onRestart, string comment) {
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(StatisticsPopup));
		StatisticsPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<StatisticsPopup>();
		popup.SetFinishState(finishState);
		popup.SetActions(onClose, onPrepare, onRestart);
		popup.StartAnimation();
	}
	
	/// <summary>
	/// Only one waiting popup can exist. A call made while it exists does nothing, and its onClose
	/// is not attached. The ruby count is read once, when the popup is created.
	/// </summary>
	public static void ShowWaitingRubyPopup(Action onClose = null)
	{
		if (waitingRubyPopup == null)
		{
			Debug.Log("ShowWaitingRubyPopup - instantiating");
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(WaitingRubyPopup));
			waitingRubyPopup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<WaitingRubyPopup>();
			waitingRubyPopup.SetRubies(Session.IntegrationService.Get(WealthType.RUBIES));
			waitingRubyPopup.onClose = onClose;
			waitingRubyPopup.StartAnimation();
		}
		else
		{
			Debug.Log("ShowWaitingRubyPopup - already exists");
		}
	}

	/// <summary>
	/// Logs an error and returns when the instantiated prefab has no CollectArtifactPopup
	/// component.
	/// </summary>
	public static void ShowCollectArtifactPopup(Artifact artifact, ArtifactCollectType collectType) {
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(CollectArtifactPopup));
		CollectArtifactPopup popup =  NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<CollectArtifactPopup>();
		if(popup == null)
		{
			Debug.LogError("Cannot find CollectArtifactPopup");
			return;
		}
		popup.SetArtifact(artifact, collectType);
		popup.StartAnimation();
	}
	
	/// <summary>
	/// Reads the guiPrefabs field directly, so the holder must already have been resolved through
	/// GuiPrefabs.
	/// </summary>
	public static void TakeScreenshot()
	{
		guiPrefabs.TakeScreenshot();
	}
	
	/// <summary>
	/// Below the maximum level, an artifact with durability above 0 opens the sharpen popup. At
	/// durability 0, a repair offer opens instead, and a successful repair calls this method again
	/// so sharpening continues. At the maximum level, only an information popup opens, and
	/// onProcessDone becomes its close callback.
	/// </summary>
	public static void ShowSharpenPopup(Artifact item, Action onProcessDone)
	{
		if (item.Level < item.Config.MaxArtifactLevel)
		{
			if (item.Durability > 0)
			{
				IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SharpenPopup));
				ArtifactItemSlot.UpdateCursor(true);
				SharpenPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<SharpenPopup>();
				popup.SetArtifact(item);
				popup.SetAction(onProcessDone);
				popup.StartAnimation();
			}
			else
			{
				ShowArtifactPopup(item, null, ArtifactPopup.PopupType.ArtifactSharpenRepair, Localization.Get("SharpenRepair"), Localization.Get("SharpenRepairDescr"), "sharpen-blue", true, false, delegate() {
					ShowSharpenPopup(item, onProcessDone);
				});
			}
		}
		else
		{
			ShowArtifactPopup(item, onProcessDone, ArtifactPopup.PopupType.ArtifactSharpenMaxLevel, Localization.Get("SharpenMax"), Localization.Get("SharpenMaxDescr"), "sharpen-orange");
		}
	}
	
	/// <summary>
	/// Durability above 0.9999 counts as fully repaired, so a value such as 0.99995 shows the
	/// full-repair message instead of the repair popup.
	/// </summary>
	public static void OpenRepairPopup(Artifact item, Action onCloseAction = null, Action onRepairSuccess = null)
	{
		if (item == null)
			return;
		
		// Wraps the caller's callback so that the cursor is restored after it runs, whichever
		// popup ends up using it.
		Action close = () => {
			if (onCloseAction != null) 
				onCloseAction();
			
			ArtifactItemSlot.UpdateCursor(true);
		};
			
		
		if (item != null && item.Durability > 0.9999f)
		{
			ShowArtifactPopup(item, close, ArtifactPopup.PopupType.ArtifactFullyRepaired, Localization.Get("RepairMax"), Localization.Get("RepairMaxDescr"), "repair-orange");
		}
		else
		{
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(RepairPopup));
			
			Debug.Log("Removing cursor");
			ArtifactItemSlot.UpdateCursor(true);
			
			RepairPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<RepairPopup>();
			popup.SetArtifact(item);
			popup.onRepairSuccess = onRepairSuccess;
			popup.onClose = close;
			popup.StartAnimation();
		}
	}
	
	/// <summary>
	/// Restores the cursor first. An artifact the player cannot sell gets an information popup,
	/// which reuses the full-repair popup type with the sell texts.
	/// </summary>
	public static void OpenSellPopup(Artifact item, Action action)
	{
		if (item == null)
			return;
		ArtifactItemSlot.UpdateCursor(true);
		if (!item.CanSell(Session.sessionPlayer))
		{
			ShowArtifactPopup(item, action, ArtifactPopup.PopupType.ArtifactFullyRepaired, Localization.Get("CannotSell"), Localization.Get("CannotSellDescr"), "gold-icon");
		}
		else
		{
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SellPopup));
			
			SellPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<SellPopup>();
			popup.SetArtifact(item);
			popup.onClose = action;
			popup.StartAnimation();
		}
	}
	
	/// <summary>
	/// Only one skill pick panel is kept: any earlier one is terminated before the new one opens.
	/// The new panel is scaled to 0.8 and uses its own start animation.
	/// </summary>
	public static void OpenSkillPickPopup(bool withParticles = false, Action onTerminate = null)
	{
		if (skillPickPanel != null)
		{
			skillPickPanel.TerminatePopup();
		}
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SkillPickPanel));
		
		skillPickPanel = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<SkillPickPanel>();
		skillPickPanel.transform.localScale = Vector3.one * 0.8f;
		skillPickPanel.SetSessionPlayer(Session.GetPlayer());
		skillPickPanel.onTerminate = onTerminate;
		skillPickPanel.StartCustomAnimation(withParticles);
	}
	
	public static void OpenSkillInfoPopup(SessionPlayer sessionPlayer, Action action = null) 
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SkillInfoPopup));
		SkillInfoPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<SkillInfoPopup>();
		popup.onClose = action;
		popup.SetSessionPlayer(sessionPlayer);
		popup.StartAnimation();
	}
	
	/// <summary>
	/// This popup and the share popup are mutually exclusive: opening this one closes the
	/// waiting-for-share popup if it exists. Both instances are cached and reused.
	/// </summary>
	public static void OpenPopupUnblockPopup(string browserName)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(PopupBlockedPopup));
		if (popupBlockedPopup == null)
		{
			popupBlockedPopup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<PopupBlockedPopup>();
		}
		
		Debug.Log("Blocked popup at:" + browserName);
		if (waitingForSharePopup != null)
		{
			waitingForSharePopup.Close();
		}
		popupBlockedPopup.StartAnimation();
	}
	
	/// <summary>
	/// Mirrors OpenPopupUnblockPopup: the blocked popup is closed before the share popup animates
	/// in.
	/// </summary>
	public static void OpenShareInfoPopup()
	{
		if (waitingForSharePopup == null)
		{
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(WaitingForSharePopup));
			waitingForSharePopup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<WaitingForSharePopup>();
			
		}
		
		Debug.Log("OpenShareInfoPopup popup");
		if (popupBlockedPopup != null)
		{
			popupBlockedPopup.Close();
		}
		
		waitingForSharePopup.StartAnimation();
	}
	
	public static void CloseShareInfoPopup()
	{
		if (waitingForSharePopup != null)
		{
			waitingForSharePopup.Close();
		}
		if (popupBlockedPopup != null)
		{
			popupBlockedPopup.Close();
		}
	}
	
	/// <summary>
	/// Without a confirmation prefab, the building is destroyed immediately with no confirmation
	/// step, and an error is logged.
	/// </summary>
	public static void DestroyConfirmPopup(Building building)
	{
		
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(DestroyConfirmPopup));
		if (prefab != null)
		{
			DestroyConfirmPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<DestroyConfirmPopup>();
			popup.SetBuilding(building);
			popup.StartAnimation();
		}
		else
		{
			Debug.LogError("Destroy popup not found!");
			Debug.Log("Destroy building:" + building.buildingKind);
			building.DestroyOwnBuilding();
		}
	}
	
	public static void OpenBuySlotPopup(Artifact art = null, Action onSuccess = null) 
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(ArtifactSlotBuyPopup));
		ArtifactSlotBuyPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<ArtifactSlotBuyPopup>();
		popup.SetArtifact(art, onSuccess);
		popup.RefreshData();
		popup.StartAnimation();
	}
	
	
	/// <summary>
	/// A null offer, or an offer whose kind is None, shows nothing.
	/// </summary>
	public static void ShowSpecialOfferPopup(OfferSetup.Offer offer)
	{
		if (offer == null || offer.OfferKind == OfferKind.None)
		{
			return;
		}
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SpecialOfferPopup));
		SpecialOfferPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<SpecialOfferPopup>();
		popup.SetOffer(offer);
		popup.StartAnimation();
	}
	
	/// <summary>
	/// An empty buttonText and a null confirmAction are passed on to Init as they are.
	/// </summary>
	public static void ConfirmPopup(string headerText, string buttonText = "", Action confirmAction = null)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(ConfirmPopup));
		ConfirmPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<ConfirmPopup>();
		popup.Init(headerText, buttonText, confirmAction);
		popup.StartAnimation();
	}
	
	/// <summary>
	/// A given backup prefab takes priority over the library lookup. The result is false only when
	/// no backup is given and the library has no prefab, so the caller knows nothing was shown.
	/// </summary>
	public static bool ShowLanguagesPopup(Action onClose, LanguagePickerPopup popupBackupPrefab)
	{
		IngamePopup prefab;
		if (popupBackupPrefab == null)
		{
			prefab = PrefabLibrary.GetPopup(typeof(LanguagePickerPopup));
			if (prefab == null)
				return false;
		}
		else
			prefab = popupBackupPrefab;

		LanguagePickerPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<LanguagePickerPopup>();
		popup.onClose = onClose;
		popup.StartAnimation();
		
		return true;
	}
	
	public static void ShowPaymentErrorPopup() 
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(PaymentErrorPopup));
		PaymentErrorPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<PaymentErrorPopup>();
		popup.StartAnimation();
	}
	
	public static void ShowKeyboardSettingsPopup() 
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(KeyboardSettingsPopup));
		KeyboardSettingsPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<KeyboardSettingsPopup>();
		popup.StartAnimation();
	}
	
	/// <summary>
	/// Starts the queue only when this call makes the count exactly one. When the queue was empty
	/// the action runs at once; otherwise it waits behind the entry still at index 0. A null action
	/// is not stored and starts nothing.
	/// </summary>
	public static void AddPopupQueue(Action showPopupAction)
	{
		if (showPopupAction != null)
			PopupQueue.Add(showPopupAction);
		if (showPopupAction != null && PopupQueue != null && PopupQueue.Count == 1)	
			PopupQueue[0]();
		
	}
	
	/// <summary>
	/// Removes the head, which is the popup that has just closed, and runs the next entry. The shown
	/// action stays at index 0 while its popup is open, so an AddPopupQueue call made meanwhile sees
	/// a count above one and does not start a second popup. Whoever closes the shown popup must
	/// call RunPopupQueue again to reach the next entry.
	/// </summary>
	public static void RunPopupQueue()
	{
		if (PopupQueue != null && PopupQueue.Count > 0)
		{
			// The head is removed only when its popup has closed: removing it earlier would drop the
			// count to zero while the popup is open, and the next AddPopupQueue would open a second
			// popup on top of it.
			PopupQueue.RemoveAt(0);
			if (PopupQueue.Count > 0)
				PopupQueue[0]();
		}
	}
	
	/// <summary>
	/// Scales later IMGUI drawing by resizeKoef on x and y, with no offset or rotation.
	/// </summary>
	public static void SetGuiMatrix()
	{
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, 
		                            Quaternion.identity, 
		                            new Vector3 (resizeKoef, resizeKoef, 1));
	}
	
	/// <summary>
	/// Floating texts appear only at Medium quality or above. Below that, null is returned and no
	/// object is created, so callers must check the result.
	/// </summary>
	public static TextAnimation SpawnDamageText(Vector3 spawnPosition)
	{
		if (QualityDetection.IsAtleast(Quality.Medium))
		{
			TextAnimation tempTextAnimation= NGUITools.AddChild(GuiBase.PanelCenter, guiPrefabs.floatingTextRedPrefab.gameObject).GetComponent<TextAnimation>();
			tempTextAnimation.SetPosition(spawnPosition);
			tempTextAnimation.StartAnimation(true);
			// Damage and experience texts start with empty text, so the caller fills in the value.
			tempTextAnimation.SetText(string.Empty);
			return tempTextAnimation;
		}
		return null;
	}
	
	public static TextAnimation SpawnExpText(Vector3 spawnPosition)
	{
		if (QualityDetection.IsAtleast(Quality.Medium))
		{
			TextAnimation tempTextAnimation = NGUITools.AddChild(GuiBase.PanelCenter, guiPrefabs.floatingTextPurplePrefab.gameObject).GetComponent<TextAnimation>();
			tempTextAnimation.SetPosition(spawnPosition);
			tempTextAnimation.StartAnimation(true);
			tempTextAnimation.SetText(string.Empty);
			return tempTextAnimation;
		}		
		return null;
	}
	
	public static TextAnimation SpawnYellowText(Vector3 spawnPosition, GameResources resources)
	{
		if (QualityDetection.IsAtleast(Quality.Medium))
		{
			TextAnimation tempTextAnimation = NGUITools.AddChild(GuiBase.PanelCenter, guiPrefabs.floatingTextPrefab.gameObject).GetComponent<TextAnimation>();
			tempTextAnimation.SetPosition(spawnPosition);
			tempTextAnimation.StartAnimation(false);
			// Resource text starts animating with false and shows the total resources with a plus
			// sign, for example "+25".
			tempTextAnimation.SetText("+" + resources.GetTotalResources(), true);
			return tempTextAnimation;
		}
		return null;
	}
	
	/// <summary>
	/// The popup returns the list of friends chosen for invitation through inviteAction, instead of
	/// an onClose callback.
	/// </summary>
	public static void ShowFriendActionPanel(List<FriendInfo> friendsToInvite, Action<List<FriendInfo>> action)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(InviteFriendsPopup));
		InviteFriendsPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<InviteFriendsPopup>();
		
		popup.SetFriends(friendsToInvite);
		popup.inviteAction = action;
		popup.StartAnimation();
	}

	public static void OpenReportPopup()
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(ReportBugPopup));
		ReportBugPopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<ReportBugPopup>();
		popup.StartAnimation();
	}
	/// <summary>
	/// Casts a physics ray from the GUI camera through the screen point. It uses the default
	/// raycast layers and unlimited distance, so any collider on those layers along the ray gives
	/// true.
	/// </summary>
	public static bool IsOnGuiElement(Vector3 position)
	{
		var ray = GuiCamera.ScreenPointToRay(position);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			return true;
		}
		return false;
	}
	
}
