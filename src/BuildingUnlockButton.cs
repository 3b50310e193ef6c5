/*
 * Shows one building's research status on an unlock button. SetBuildingRole turns the player's
 * race and a role into a building kind. GetNewState then reloads level and cost data from
 * BuildingsSetup and the session player, picks one UnlockButtonState and passes it to SetState,
 * which redraws sprites, labels and visibility. The configs and levels live in fields, so SetState
 * depends on SetConfigs having just run. Activate opens the small building popup with GetNewState
 * as its callback. UpdateButtonsAndPopups refreshes every live button and popup of a kind after a
 * change.
 */
using System;
using System.Collections.Generic;

public class BuildingUnlockButton : DefaultUnlockButton
{
	internal BuildingKind buildingKind;
	BuildingRole buildingRole;
	internal BuildingConfig buildingConfig;
	
	// Price buildings
	UILabel labelWood;
	UILabel labelCrystal;
	UILabel labelHealth;
	UILabel labelTime;
	
	UILabel descrBottom;
	UnityEngine.Transform otherPrice;

	BuildingLevelConfig buildingLevelConfig;
	BuildingLevelConfig buildingCurrentLevelConfig;

	
	/// <summary>
	/// Marks the button initialized and sets the localized name before computing the first state.
	/// </summary>
	public void SetBuildingRole(BuildingRole role)
	{
		initialized = true;
		buildingRole = role;
		buildingKind = BuildingsSetup.GetBuildingKind(Session.sessionPlayer.Race, buildingRole);
		
		buttonName.text = Localization.Get(buildingKind.ToString());
		
		GetNewState();
	}
	
	private void SetConfigs()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so a call
		// that arrives after destruction only logs a warning.
		if (this == null)
		{
			UnityEngine.Debug.LogWarning("Set conigs for build unlock button = null");
			return;
		}
		
		transform.name = buildingKind.ToString();
		
		// Отоброжения кнопок
		maxLevel = BuildingsSetup.GetMaxLevel(buildingKind);
		currentLevel = Session.sessionPlayer.GetBuildingUnlockedLevel(buildingKind);
		currentHeroLevel = Session.sessionPlayer.CurrentHeroLevel;
		nextLevel = Session.sessionPlayer.GetNextUpgradeLevel(buildingKind);
		// The next level's config and upgradeCost are reloaded only while an upgrade exists. At
		// max level both keep the values from an earlier call, or their defaults if no earlier
		// call loaded them.
		if (nextLevel <= maxLevel)
		{
			buildingLevelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, nextLevel);
			upgradeCost = buildingLevelConfig.ResearchUnlockCost;
		}
		
		// Level 0 means not yet unlocked, so buildingCurrentLevelConfig is only loaded from level
		// 1 up; otherwise it keeps its earlier value.
		if (currentLevel > 0)
		{
			buildingCurrentLevelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, currentLevel);
		}
		
		buildingConfig = BuildingsSetup.GetBuildingConfig(buildingKind);
	}
	
	/// <summary>
	/// Phones get one column at double scale, e.g. i = 2 gives y = -320 * 2 + 55 = -585. Otherwise
	/// two columns are placed from i: i = 0 gives (-235, 100), i = 1 gives (481 - 235, 100) = (246,
	/// 100), i = 2 gives (-235, -68), and i = 4 gives (0, -236) because 1 - i/4 becomes 0.
	/// </summary>
	public void SetPositionIndex(int i)
	{
		if (UI.IsPhone)
		{
			transform.localPosition = new UnityEngine.Vector3(0, -320 * i + 55, 0);
			transform.localScale = new UnityEngine.Vector3(2, 2, 1);
		}
		else
		{
			transform.localPosition = new UnityEngine.Vector3((481) * (i % 2) - (235) * (1 - i/4), -168 * (i / 2) + 100, -30);
		}
	}
	
	/// <summary>
	/// Base setup in ManualAwake runs before the price labels are looked up under the "OtherIcons"
	/// child.
	/// </summary>
	void Awake()
	{
		ManualAwake();
		otherPrice = transform.FindChild("OtherIcons");
		labelWood = otherPrice.FindChild("LabelWood").GetComponent<UILabel>();
		labelCrystal = otherPrice.FindChild("LabelCrystal").GetComponent<UILabel>();
		labelHealth = otherPrice.FindChild("LabelHealth").GetComponent<UILabel>();
		labelTime = otherPrice.FindChild("LabelTime").GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Checks run in a fixed order: upgrade available, requirements met, enough gold, already
	/// unlocked. For example, an unlocked building at 2/5 with requirements met but too little gold
	/// becomes UpgradeNoMoney. If requirements fail, meeting at least one of them gives LockedReqs
	/// rather than LockedReqsAll. A max level of 0, or a current level above the max, throws before
	/// SetState runs.
	/// </summary>
	internal protected override void GetNewState()
	{
		SetConfigs();
		
		UnlockButtonState newUnlockButtonState;
		
		if (maxLevel > 0)
		{// Max level is set in config!
			if (currentLevel < maxLevel)
			{// There's upgrade avalabel
				if (buildingConfig.Reqs.Fits(Session.sessionPlayer))
				{// REQS: OK!
					if (Session.sessionPlayer.EnoughGold(upgradeCost))
					{// Money: OK!
						if (Session.sessionPlayer.IsUnlocked(buildingKind))
						{
							newUnlockButtonState = UnlockButtonState.Upgrade;
						}
						else
						{
							newUnlockButtonState = UnlockButtonState.Unlock;
						}
					}
					else
					{// Money: NO!
						if (Session.sessionPlayer.IsUnlocked(buildingKind))
						{
							newUnlockButtonState = UnlockButtonState.UpgradeNoMoney;
						}
						else
						{
							newUnlockButtonState = UnlockButtonState.UnlockNoMoney;
						}
					}
				}
				else
				{
					if (buildingConfig.Reqs.FitsAtLeastOne(Session.sessionPlayer))
					{
						newUnlockButtonState = UnlockButtonState.LockedReqs;
					}
					else
					{
						newUnlockButtonState = UnlockButtonState.LockedReqsAll;
					}
				}
			}
			else 
			{
				newUnlockButtonState = UnlockButtonState.MaxLevel;
				if (maxLevel < currentLevel)
				{
					throw new System.Exception("Building already [ff0000]GREATER than max level: " + currentLevel + "/" + maxLevel  +"[-]\n");
				}
			}
		}
		else
		{
			throw new System.Exception("Alarmo!!! maxlevel for " + buildingKind + "==0! Pipec!");
		}
		
		SetState(newUnlockButtonState);
	}
	
	/// <summary>
	/// Every visual setting is first reset to the plain unlockable look, so each case below only
	/// changes what differs. Without the reset, a button leaving LockedReqs would keep its red name
	/// and shrunken price.
	/// </summary>
	void SetState(UnlockButtonState newUnlockButtonState)
	{
		unlockButtonState = newUnlockButtonState;
		icon.spriteName = SdUtils.GetSpriteName(buildingKind, "86x80", nextLevel);
		bool isUpgradeActive = false;
		bool isLevelVisible = false;
		
		labelGold.color = NGUIText.ParseColor("F7C41A");
		buttonName.color = UnityEngine.Color.white;
		ButtonBackground.spriteName = "unlock-big-panel";
		
		// int.MaxValue marks a building with no cap, so only the current level is shown (e.g. "3"
		// instead of "3/5").
		if (maxLevel == int.MaxValue)
		{
			level.text = currentLevel.ToString();
		}
		else
		{
			level.text = currentLevel + "/" + maxLevel;
		}
		
		// Wood, crystal, health and time show the current level's values once the building is
		// unlocked, and the next level's values before that.
		if (buildingCurrentLevelConfig != null)
		{
			labelWood.text = buildingCurrentLevelConfig.UpgradeIngameCost[ResourceType.Wood].ToString();
			labelCrystal.text = buildingCurrentLevelConfig.UpgradeIngameCost[ResourceType.Crystal].ToString();
			labelHealth.text = buildingCurrentLevelConfig.UnitLevelConfig.MaxHP.ToString();
			labelTime.text = buildingCurrentLevelConfig.UpgradeTime.ToString();
		}
		else if (buildingLevelConfig != null)
		{
			labelWood.text = buildingLevelConfig.UpgradeIngameCost[ResourceType.Wood].ToString();
			labelCrystal.text = buildingLevelConfig.UpgradeIngameCost[ResourceType.Crystal].ToString();
			labelHealth.text = buildingLevelConfig.UnitLevelConfig.MaxHP.ToString();
			labelTime.text = buildingLevelConfig.UpgradeTime.ToString();
		}
		
		labelGold.text = "[gold] " + upgradeCost;
		goldBuyLabel.text = "[gold] " + upgradeCost;
		reqsDescr.text = string.Empty;
		
		var scaler = transform.GetComponent<UIButtonScale>();
		scaler.enabled = false;
		price.localPosition = new UnityEngine.Vector2(15, 0);
		price.localScale = new UnityEngine.Vector2(1, 1);
		NGUITools.SetActive(price.gameObject, true);
		NGUITools.SetActive(otherPrice.gameObject, true);
		NGUITools.SetActive(PriceBuy.gameObject, false);
		
		NGUITools.SetActive(frame.gameObject, true);
		NGUITools.SetActive(frameBg.gameObject, true);
		NGUITools.SetActive(buttonName.gameObject, true);
		NGUITools.SetActive(icon.gameObject, true);
		
		transform.collider.enabled = true;
		// LockedReqsAll skips re-enabling so its case can disable the button; with
		// GlobalSetup.Cheats it stays in whatever enabled state it already had.
		if (unlockButtonState != UnlockButtonState.LockedReqsAll)
		{
			UIUtils.SetEnabled(transform, true);
		}
		
		switch (unlockButtonState)
		{
		case UnlockButtonState.LockedReqsAll:
			
			ButtonBackground.spriteName = "unlock-small-panel-locked";
			if (!GlobalSetup.Cheats)
			{
				UIUtils.SetEnabled(transform, false);
			}
			NGUITools.SetActive(price.gameObject, false);
			NGUITools.SetActive(otherPrice.gameObject, false);
			NGUITools.SetActive(frame.gameObject, false);
			NGUITools.SetActive(frameBg.gameObject, false);
			NGUITools.SetActive(buttonName.gameObject, false);
			NGUITools.SetActive(icon.gameObject, false);
			
			break;
		case UnlockButtonState.LockedReqs:
			
			buttonName.color = new UnityEngine.Color(1.0f, 0.0f, 0.0f, 0.6f);
			icon.spriteName = "unknown-unit";
			reqsDescr.text = string.Format(Localization.Get("Requirements"), buildingConfig.Reqs.ToString(Session.sessionPlayer));
			// With partly met requirements, the gold price moves to a half-size corner spot and
			// the requirements text takes the main area.
			price.localPosition = new UnityEngine.Vector2(-150, -43);
			price.localScale = new UnityEngine.Vector2(0.5f, 0.5f);
			NGUITools.SetActive(otherPrice.gameObject, false);
			break;
		case UnlockButtonState.UnlockNoMoney:
			scaler.enabled = true;
			upgradeArrow.spriteName = "unlock-green";
			isUpgradeActive = true;
			NGUITools.SetActive(price.gameObject, false);
			NGUITools.SetActive(otherPrice.gameObject, false);
			NGUITools.SetActive(PriceBuy.gameObject, true);
			break;
		case UnlockButtonState.Unlock:
			scaler.enabled = true;
			upgradeArrow.spriteName = "unlock-green";
			isUpgradeActive = true;
			NGUITools.SetActive(price.gameObject, false);
			NGUITools.SetActive(otherPrice.gameObject, false);
			NGUITools.SetActive(PriceBuy.gameObject, true);
			break;
		case UnlockButtonState.UpgradeNoMoney:
			isLevelVisible = true;
			scaler.enabled = true;
			upgradeArrow.spriteName = "upgrade-green";
			isUpgradeActive = true;
			break;
		case UnlockButtonState.Upgrade:
			isLevelVisible = true;
			isUpgradeActive = true;
			upgradeArrow.spriteName = "upgrade-green";
			scaler.enabled = true;
			break;
		case UnlockButtonState.MaxLevel:
			buttonName.color = NGUIText.ParseColor("FFBD44");
			reqsDescr.text = string.Format(Localization.Get("BuildingAlreadyMaxLevel"), maxLevel);
			level.color = new UnityEngine.Color(1.0f, 1.0f, 0.0f);
			isLevelVisible = true;
			NGUITools.SetActive(price.gameObject, false);
			break;
		}
		
		string description = string.Empty;
		description = Localization.Get(buildingKind.ToString() + "DescriptionSmall") + "\n";
		if (buildingCurrentLevelConfig != null)
		{
			if (buildingCurrentLevelConfig.ResourceGenerationSpeed != null)
			{
				if (buildingCurrentLevelConfig.ResourceGenerationSpeed.ContainsKey(ResourceType.Wood))
				{
					description += "[wood]  [fe8b11]+" + buildingCurrentLevelConfig.ResourceGenerationSpeed[ResourceType.Wood] + "/" + Localization.Get("min") + "[-]\n";
				}
				if (buildingCurrentLevelConfig.ResourceGenerationSpeed.ContainsKey(ResourceType.Crystal))
				{
					description += "[crystal]  [fe8b11]+" + buildingCurrentLevelConfig.ResourceGenerationSpeed[ResourceType.Crystal] + "/" + Localization.Get("min") + "[-]\n";
				}
			}
		}
		else if (buildingLevelConfig != null)
		{
			if (buildingLevelConfig.ResourceGenerationSpeed != null)
			{
				if (buildingLevelConfig.ResourceGenerationSpeed.ContainsKey(ResourceType.Wood))
				{
					description += "[wood] [fe8b11]+" + buildingLevelConfig.ResourceGenerationSpeed[ResourceType.Wood] + "/" + Localization.Get("min") + "[-]\n";
				}
				if (buildingLevelConfig.ResourceGenerationSpeed.ContainsKey(ResourceType.Crystal))
				{
					description += "[crystal] [fe8b11]+" + buildingLevelConfig.ResourceGenerationSpeed[ResourceType.Crystal] + "/" + Localization.Get("min") + "[-]\n";
				}
			}
		}
		
		NGUITools.SetActive(upgradeArrow.gameObject, isUpgradeActive);
		NGUITools.SetActive(levelObject, isLevelVisible);
	}
	
	/// <summary>
	/// Passes GetNewState to the popup as its callback.
	/// </summary>
	protected override void Activate(UnityEngine.GameObject go)
	{
		GuiBase.ShowSmallBuildingPopup(buildingKind, Session.sessionPlayer, GetNewState);
	}
	
	// Helper methods
	// Those are workarounds, becouse we can't use prefabs properly
	
	// Looks for all UnlockButtons in hierarchy, with Kind = kind
	public static List<BuildingUnlockButton> FindButton (BuildingKind buildingKind)
	{
		var buttons = new List<BuildingUnlockButton>();
		foreach (BuildingUnlockButton butt in UnityEngine.Object.FindObjectsOfType(typeof(BuildingUnlockButton)))
		{
			if (butt.buildingKind == buildingKind)
			{
				buttons.Add(butt);
			}
		}
		return buttons;
	}
	
	// Looks for all UnlockButtons popups in hierarchy, with Kind = kind
	public static List<SmallBuildingPopup> FindPopup (BuildingKind buildingKind)
	{
		var popups = new List<SmallBuildingPopup>();
		foreach (SmallBuildingPopup butt in UnityEngine.Object.FindObjectsOfType(typeof(SmallBuildingPopup)))
		{
			if (butt.buildingKind == buildingKind)
			{
				popups.Add(butt);
			}
		}
		return popups;
	}
	
	/// <summary>
	/// Refreshes every button and popup of this building kind, so all views of it agree after a
	/// change.
	/// </summary>
	public static void UpdateButtonsAndPopups(BuildingKind buildingKind)
	{
		foreach (var buttInst in FindButton(buildingKind))
		{
			buttInst.GetNewState();
		}
		
		foreach (var popupInst in FindPopup(buildingKind))
		{
			popupInst.UpdatePopupContents();
		}
	}
}
