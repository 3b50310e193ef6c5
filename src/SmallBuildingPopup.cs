/*
 * Drives the research popup of one building kind for the local player. GetButtonState reads the
 * levels, the next level's gold price and the unlock state into inherited fields.
 * UpdatePopupContents calls it and turns that state into the title, both purchase buttons and the
 * requirements line. The buy handlers call it again at click time, so their choice rests on the
 * player's current gold and levels rather than on the values from when the popup was drawn.
 */
using UnityEngine;

/// <summary>
/// Popup for researching a building: shows its level, requirements and price, and unlocks or
/// upgrades it for gold or rubies. Same states and buttons as the spell and unit popups.
/// </summary>
public class SmallBuildingPopup : DefaultSmallPopup
{
	internal BuildingKind buildingKind;

	internal void SetBuildingKind(BuildingKind kind)
	{
		buildingKind = kind;
		UpdatePopupContents();
	}

	private BuildingConfig GetButtonState()
	{
		BuildingConfig config = BuildingsSetup.GetBuildingConfig(buildingKind);
		maxLevel = BuildingsSetup.GetMaxLevel(buildingKind);
		currentLevel = localPlayer.GetBuildingUnlockedLevel(buildingKind);
		nextLevel = localPlayer.GetNextUpgradeLevel(buildingKind);
		// Past the last level there is no level config to read, so the price becomes -1.
		upgradeCost = nextLevel <= maxLevel ? (int)BuildingsSetup.GetBuildingLevelConfig(buildingKind, nextLevel).ResearchUnlockCost : -1;
		bool unlocked = localPlayer.IsUnlocked(buildingKind);
		// The order sets the priority: max level wins over unmet requirements, which win over
		// missing gold. With some requirements met the state is LockedReqs, with none of them met
		// it is LockedReqsAll.
		if (currentLevel >= maxLevel)
			unlockButtonState = UnlockButtonState.MaxLevel;
		else if (!config.Reqs.Fits(localPlayer))
			unlockButtonState = config.Reqs.FitsAtLeastOne(localPlayer) ? UnlockButtonState.LockedReqs : UnlockButtonState.LockedReqsAll;
		else if (localPlayer.EnoughGold(upgradeCost))
			unlockButtonState = unlocked ? UnlockButtonState.Upgrade : UnlockButtonState.Unlock;
		else
			unlockButtonState = unlocked ? UnlockButtonState.UpgradeNoMoney : UnlockButtonState.UnlockNoMoney;
		return config;
	}

	internal void UpdatePopupContents()
	{
		BuildingConfig config = GetButtonState();
		int rubyCost = IntegrationService.GetGoldCostInRubies(upgradeCost);
		string kindName = Localization.Get(buildingKind.ToString());
		// The upgrade texts are the default. Upgrade and UpgradeNoMoney keep them with a green
		// button, and both unlock states swap in the unlock texts, also green, so a click with too
		// little gold still reaches BuyForGold.
		string title = string.Format(Localization.Get("UpgradeBuilding"), kindName, currentLevel, nextLevel, maxLevel);
		string goldText = string.Format(Localization.Get("Upgrade"), upgradeCost);
		string rubyText = string.Format(Localization.Get("UpgradeForRuby"), rubyCost);
		SmallPopupButton.ButtonType buttonType = SmallPopupButton.ButtonType.Green;
		switch (unlockButtonState)
		{
			case UnlockButtonState.Unlock:
			case UnlockButtonState.UnlockNoMoney:
				title = string.Format(Localization.Get("UnlockingBuilding"), kindName);
				goldText = string.Format(Localization.Get("Unlock"), upgradeCost);
				rubyText = string.Format(Localization.Get("UnlockForRuby"), rubyCost);
				break;
			case UnlockButtonState.MaxLevel:
				title = string.Format(Localization.Get("BuildingAlreadyMaxLevel"), maxLevel);
				buttonType = SmallPopupButton.ButtonType.Removed;
				break;
			case UnlockButtonState.LockedReqs:
				// The button is red while a ruby price exists and removed when the price converts
				// to zero rubies.
				buttonType = rubyCost == 0 ? SmallPopupButton.ButtonType.Removed : SmallPopupButton.ButtonType.Red;
				break;
			case UnlockButtonState.LockedReqsAll:
				buttonType = SmallPopupButton.ButtonType.Removed;
				break;
		}
		SetPurchaseButton(buttonUpgrade, goldText, buttonType, BuyForGold);
		SetPurchaseButton(buttonUpgradeRuby, rubyText, buttonType, BuyForRubies);
		string reqs = string.Format(Localization.Get("Requirements"), config.Reqs.ToString(localPlayer));
		SetContents(title, SdUtils.GetSpriteName(buildingKind, "86x80", nextLevel), kindName, Localization.Get(buildingKind + "DescriptionSmall"), new string[] { reqs });
	}

	private void SetPurchaseButton(GameObject button, string text, SmallPopupButton.ButtonType buttonType, System.Action<GameObject> buy)
	{
		UILabel label = button.transform.FindChild("ButtonLabel").GetComponent<UILabel>();
		label.text = text;
		SmallPopupButton.SetButtonColor(buttonType, label, button.transform.FindChild("ButtonBg").GetComponent<UISprite>(), button.transform);
		// Assigning onClick replaces the handler set by the previous refresh instead of adding a
		// second one.
		UIEventListener.Get(button).onClick = clicked => buy(clicked);
	}

	private void BuyForGold(GameObject go)
	{
		GetButtonState();
		// Missing gold opens the gold payment window, which gets UpdatePopupContents and a retry
		// of this same purchase as callbacks; otherwise the upgrade is paid with zero rubies.
		if (unlockButtonState == UnlockButtonState.UnlockNoMoney || unlockButtonState == UnlockButtonState.UpgradeNoMoney)
			GuiBase.OpenGoldPaymentWindow(upgradeCost, "YouNeedMoreGoldDescr2", UpdatePopupContents, () => BuyForGold(go));
		else
			Buy(go, 0);
	}

	private void BuyForRubies(GameObject go)
	{
		GetButtonState();
		// Any failed upgrade, not only a lack of rubies, opens the payment window.
		if (!Buy(go, IntegrationService.GetGoldCostInRubies(upgradeCost)))
			GuiBase.OpenPaymentWindow(UpdatePopupContents);
	}

	/// <summary>
	/// A first level shares the unlock; later ones refresh what depends on the building.
	/// </summary>
	private bool Buy(GameObject go, int rubies)
	{
		if (!localPlayer.UpgradeBuilding(buildingKind, rubies))
			return false;
		Session.SaveToServer(false, true);
		RunSuccessParticles(go);
		// The redraw runs GetButtonState again, so the currentLevel checked below is the level
		// just bought: 1 after a first unlock.
		UpdatePopupContents();
		if (currentLevel == 1)
			GuiBase.ShowShareBuildingPopup(buildingKind, currentLevel);
		else
			DefaultUnlockButton.UpdateDependenciesGeneric(new SomeKind(buildingKind), currentLevel);
		return true;
	}
}
