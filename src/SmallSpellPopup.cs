/*
 * Drives a popup that lets the local player unlock or upgrade one spell with gold or rubies.
 * SetSpellKind stores the spell and calls UpdatePopupContents. That method reloads levels and
 * configs through GetButtonState and SetConfigs, picks an unlock button state, builds the
 * current-versus-next stat text in SetPopupDescription, then sets the title, button labels,
 * colours and click handlers. The inherited fields currentLevel, nextLevel, maxLevel, upgradeCost
 * and unlockButtonState are rewritten on every refresh and shared by all these methods. The buy
 * handlers recompute the state before acting and refresh the popup after a successful upgrade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SmallSpellPopup : DefaultSmallPopup
{
    /// <summary>
    /// Key for every config, level, cost and localization lookup below; set through SetSpellKind so
    /// that a refresh follows.
    /// </summary>
    internal SpellKind spellKind;

    private SpellConfig spellConfig;
    private SpellLevelConfig spellLevelConfig;
    /// <summary>
    /// Assigned only when the player already has the spell (currentLevel &gt; 0); it supplies the
    /// left-hand values in the stat comparison.
    /// </summary>
    private SpellLevelConfig spellCurrentLevelConfig;
    private SpellPrefabConfig spellPrefabConfig;
    /// <summary>
    /// Component taken from the spell prefab; its ToPopup turns a level config into label/value
    /// rows for the description.
    /// </summary>
    private Spell spell;

    /// <summary>
    /// Once the opening animation ends, the requirements object is asked to show what the local
    /// player still lacks; this is skipped while no spell config has been loaded.
    /// </summary>
    protected override void AfterStartAnimation()
    {
        if (spellConfig != null)
        {
            spellConfig.Reqs.PopupLacking(localPlayer);
        }
    }

    internal void SetSpellKind(SpellKind kind)
    {
        spellKind = kind;
        UpdatePopupContents();
    }

    /// <summary>
    /// Classifies the popup into one unlock button state. The max-level check comes before the
    /// requirement and gold checks, so a maxed spell shows MaxLevel whatever the player owns. The
    /// gold check uses upgradeCost as last stored by SetPopupDescription.
    /// </summary>
    private void GetButtonState()
    {
        SetConfigs();

        if (spellConfig == null || localPlayer == null)
        {
            unlockButtonState = UnlockButtonState.None;
            Debug.LogError("buildingConfig or LocalPlayer == null");
            return;
        }

        // A spell whose configured cap is zero or below is treated as a setup error and throws
        // instead of showing a state.
        if (maxLevel <= 0)
        {
            throw new Exception("Alarmo!!! maxlevel for " + spellKind + "==0! Pipec!");
        }

        // Example: level 5 of 5 gives MaxLevel. Level 6 of 5 sets MaxLevel first and then throws,
        // because the level is over the cap.
        if (currentLevel >= maxLevel)
        {
            unlockButtonState = UnlockButtonState.MaxLevel;
            if (maxLevel < currentLevel)
            {
                throw new Exception("Spell already [ff0000]GREATER than max level: "
                    + currentLevel + "/" + maxLevel + "[-]\n");
            }
            return;
        }

        // Fits means every requirement is met and FitsAtLeastOne means some are. Only when all are
        // met does gold decide between the normal and the NoMoney variants, and unlocked status
        // decides between Upgrade and Unlock.
        if (spellConfig.Reqs.Fits(localPlayer))
        {
            if (localPlayer.EnoughGold(upgradeCost))
            {
                if (localPlayer.IsUnlocked(spellKind))
                {
                    unlockButtonState = UnlockButtonState.Upgrade;
                }
                else
                {
                    unlockButtonState = UnlockButtonState.Unlock;
                }
            }
            else if (localPlayer.IsUnlocked(spellKind))
            {
                unlockButtonState = UnlockButtonState.UpgradeNoMoney;
            }
            else
            {
                unlockButtonState = UnlockButtonState.UnlockNoMoney;
            }
        }
        else if (spellConfig.Reqs.FitsAtLeastOne(localPlayer))
        {
            unlockButtonState = UnlockButtonState.LockedReqs;
        }
        else
        {
            unlockButtonState = UnlockButtonState.LockedReqsAll;
        }
    }

    /// <summary>
    /// A spell missing from HeroSpellLevel counts as level 0, meaning not learned yet.
    /// </summary>
    private void SetConfigs()
    {
        currentLevel = localPlayer.HeroSpellLevel.ContainsKey(spellKind) ?
                       localPlayer.HeroSpellLevel[spellKind].GetValue() : 0;
        currentHeroLevel = localPlayer.CurrentHeroLevel;
        nextLevel = localPlayer.GetNextUpgradeLevel(spellKind);
        maxLevel = SpellsSetup.GetMaxLevel(spellKind);
        // With endless mode the cap becomes int.MaxValue, so the MaxLevel branch can no longer be
        // reached and the title switches to the endless format.
        if(localPlayer.IsEndlessUnlocked()) {
            maxLevel = int.MaxValue;
        }
        spellConfig = SpellsSetup.GetSpellConfig(spellKind);

        // If there is no prefab, spell is not reassigned, and SetPopupDescription skips the stat
        // rows when spell is null.
        spellPrefabConfig = PrefabLibrary.GetSpellPrefabConfig(spellKind, true);
        if (spellPrefabConfig != null)
        {
            spell = spellPrefabConfig.GetComponent<Spell>();
        }
        else
        {
            Debug.LogWarning("spellPrefabConfig for spell " + spellKind + " found!");
        }
    }

    /// <summary>
    /// Full refresh. Button state and description must be computed first, because the title, texts
    /// and colours below read unlockButtonState, upgradeCost and popupDescr.
    /// </summary>
    internal void UpdatePopupContents()
    {
        GetButtonState();
        SetPopupDescription();
        // The share icon appears only when an integration service exists and can share. The click
        // reads currentLevel when it fires, sharing an upgrade above level 1 and an unlock
        // otherwise.
        if (Session.IntegrationServiceExists() && Session.IntegrationService.CanShare())
        {
            UIUtils.SetEnabled(HeaderIconObject.transform, true);            
            UIEventListener.Get(HeaderIconObject.gameObject).onClick = a => {
                    if(currentLevel > 1) {
                        Session.IntegrationService.ShareUpgrade(spellKind, currentLevel);
                    } else {
                        Session.IntegrationService.ShareUnlock(spellKind);
                    }
                };
        }else{
            UIUtils.SetEnabled(HeaderIconObject.transform, false);
        }

        // Ruby price is derived from the gold cost, so both buttons stay tied to the same
        // upgradeCost.
        var rubyCost = IntegrationService.GetGoldCostInRubies(upgradeCost);

        var popupTitle = Localization.Get(spellKind.ToString());
        var upgradeButtonText = string.Format(Localization.Get("Upgrade"), upgradeCost);
        string forRubyButtonText = string.Format(Localization.Get("UpgradeForRuby"), rubyCost);
        // First pass picks the colour shared by both buttons. Red is the fallback, used for
        // LockedReqs, which is removed instead when the ruby price is 0.
        SmallPopupButton.ButtonType buttonType = SmallPopupButton.ButtonType.Red;
        switch (unlockButtonState)
        {
            case UnlockButtonState.LockedReqsAll:
                buttonType = SmallPopupButton.ButtonType.Removed;
                break;
            case UnlockButtonState.LockedReqs:
                buttonType = SmallPopupButton.ButtonType.Red;
                if (rubyCost == 0)
                {
                    buttonType = SmallPopupButton.ButtonType.Removed;
                }
                break;
            case UnlockButtonState.Unlock:
                buttonType = SmallPopupButton.ButtonType.Green;
                break;
            case UnlockButtonState.Upgrade:
                buttonType = SmallPopupButton.ButtonType.Green;
                break;
            case UnlockButtonState.MaxLevel:
                buttonType = SmallPopupButton.ButtonType.Removed;
                popupTitle = string.Format(Localization.Get("SpellMaxLevel"), Localization.Get(spellKind.ToString()), maxLevel);
                break;
            case UnlockButtonState.UpgradeNoMoney:
                buttonType = SmallPopupButton.ButtonType.Green;
                break;
            case UnlockButtonState.UnlockNoMoney:
                buttonType = SmallPopupButton.ButtonType.Green;
                break;
            default:
                break;
        }

        // Second pass replaces the title for upgrade states. Example: level 3 to 4 with cap 10
        // uses UpgradeSpell with all three numbers, while an endless cap omits the maximum.
        switch (unlockButtonState)
        {
            case UnlockButtonState.Upgrade:
            case UnlockButtonState.UpgradeNoMoney:
                if(maxLevel < int.MaxValue) {
                    popupTitle = string.Format(Localization.Get("UpgradeSpell"), 
                        Localization.Get(spellKind.ToString()), 
                        currentLevel, 
                        nextLevel, 
                        maxLevel);
                } else {
                    popupTitle = string.Format(Localization.Get("UpgradeSpellEndless"), 
                        Localization.Get(spellKind.ToString()), 
                        currentLevel, 
                        nextLevel);
                }
                break;
        }
        
        // Third pass gives unlock states their own button texts and title, overriding the upgrade
        // wording set above.
        switch (unlockButtonState)
        {
            case UnlockButtonState.Unlock:
            case UnlockButtonState.UnlockNoMoney:
                upgradeButtonText = string.Format(Localization.Get("Unlock"), upgradeCost);
                forRubyButtonText = string.Format(Localization.Get("UnlockForRuby"), rubyCost);

                popupTitle = string.Format(Localization.Get("UnlockingSpell"), 
                    Localization.Get(spellKind.ToString()));
                break;
        }

        // Plain assignment replaces the previous handler, so repeated refreshes do not stack click
        // callbacks.
        UIEventListener.Get(buttonUpgradeRuby).onClick = BuyForRubies;
        UIEventListener.Get(buttonUpgrade).onClick = BuyForGold;

        UILabel buttonUpgradeRubyLabel = buttonUpgradeRuby.transform.FindChild("ButtonLabel").GetComponent<UILabel>();
        buttonUpgradeRubyLabel.text = string.Format(forRubyButtonText, rubyCost);
        SmallPopupButton.SetButtonColor(buttonType, buttonUpgradeRubyLabel, buttonUpgradeRuby.transform.FindChild("ButtonBg").GetComponent<UISprite>(), buttonUpgradeRuby.transform);

        UILabel buttonUpgradeLabel = buttonUpgrade.transform.FindChild("ButtonLabel").GetComponent<UILabel>();
        buttonUpgradeLabel.text = upgradeButtonText;
        SmallPopupButton.SetButtonColor(buttonType, buttonUpgradeLabel, buttonUpgrade.transform.FindChild("ButtonBg").GetComponent<UISprite>(), buttonUpgrade.transform);

        // Passes two description columns: the spell config's requirement text and the stat
        // comparison built in SetPopupDescription.
        SetContents(popupTitle, SdUtils.GetSpriteName(spellKind, "86x80", 0), Localization.Get(spellKind.ToString()), Localization.Get(spellKind + "_Desc"), new string[] { spellConfig.ToPopup(localPlayer), popupDescr });
    }

    /// <summary>
    /// State is recomputed first so the purchase acts on the player's current gold and level, not
    /// on what the popup last showed.
    /// </summary>
    private void BuyForGold(GameObject go)
    {
        GetButtonState();

        bool tryToFundRubies = false;
        switch (unlockButtonState)
        {
            case UnlockButtonState.UpgradeNoMoney:
            case UnlockButtonState.UnlockNoMoney:
                tryToFundRubies = true;
                break;
        }

        // Without enough gold, a gold payment window opens with a refresh action and an action
        // that reruns BuyForGold.
        if (tryToFundRubies)
        {
            GuiBase.OpenGoldPaymentWindow(upgradeCost
                        , "YouNeedMoreGoldDescr2", new Action(() =>
                        {
                            UpdatePopupContents();
                        })
                        , new Action(() =>
                        {
                            BuyForGold(go);
                        }));
        }
        else if (localPlayer.UpgradeSpell(spellKind, 0))
        {
            // After a successful upgrade the game saves, plays particles and refreshes, which
            // reloads currentLevel to the new level.
            Session.SaveToServer(false, true);
            RunSuccessParticles(buttonUpgrade);
            UpdatePopupContents();

            // A new level of 1 means the spell was just unlocked, so a share popup is offered;
            // higher levels update dependent unlock buttons instead.
            if(currentLevel == 1) {
                GuiBase.ShowShareSpellPopup(spellKind, currentLevel);
            } else {
                DefaultUnlockButton.UpdateDependenciesGeneric(new SomeKind(spellKind), currentLevel);
            }
        }
        else
        {
            // A failed gold upgrade opens a separate small popup naming the spell that could not
            // be upgraded.
            SmallPopup.CallSmallPopup(transform, Localization.Get("CannotUpgrade")
                , SdUtils.GetSpriteName(spellKind, "86x80", 0), string.Empty
                , string.Format(Localization.Get("CannotUpgradeSpell"), Localization.Get(spellKind.ToString())));
        }
    }

    /// <summary>
    /// Pays the ruby equivalent of upgradeCost. If UpgradeSpell refuses, a payment window opens and
    /// refreshes the popup when it finishes.
    /// </summary>
    private void BuyForRubies(GameObject go)
    {
        GetButtonState();

        int rubyCost = IntegrationService.GetGoldCostInRubies(upgradeCost);
        if (localPlayer.UpgradeSpell(spellKind, rubyCost))
        {
            Session.SaveToServer(false, true);
            RunSuccessParticles(buttonUpgradeRuby);
            UpdatePopupContents();

            if(currentLevel == 1) {
                GuiBase.ShowShareSpellPopup(spellKind, currentLevel);
            } else {
                DefaultUnlockButton.UpdateDependenciesGeneric(new SomeKind(spellKind), currentLevel);
            }
        }
        else
        {
            GuiBase.OpenPaymentWindow(() => UpdatePopupContents());
        }
    }

    /// <summary>
    /// Builds popupDescr as one line per stat row, comparing the current level with nextLevel, and
    /// sets upgradeCost. A nextLevel beyond the cap leaves upgradeCost at -1.
    /// </summary>
    private void SetPopupDescription()
    {
        this.popupDescr = string.Empty;
        if (currentLevel > 0)
        {
            this.spellCurrentLevelConfig = SpellsSetup.GetSpellLevelConfig(spellKind, localPlayer.HeroMonster, this.currentLevel, localPlayer.CurrentHeroLevel);
        }
        if (nextLevel <= maxLevel)
        {
            this.spellLevelConfig = SpellsSetup.GetSpellLevelConfig(spellKind, localPlayer.HeroMonster, nextLevel, localPlayer.CurrentHeroLevel);
            upgradeCost = localPlayer.GetNextSpellUpgradeCost(spellKind);
        }
        else
        {
            this.spellLevelConfig = SpellsSetup.GetSpellLevelConfig(spellKind, localPlayer.HeroMonster, nextLevel, localPlayer.CurrentHeroLevel);
            upgradeCost = -1;
        }

        if (spell != null)
        {
            List<KeyValuePair<string, string>> currentLevelPopup = null;
            List<KeyValuePair<string, string>> nextLevelPopup = null;

            if (spellCurrentLevelConfig != null)
            {
                currentLevelPopup = spell.ToPopup(spellCurrentLevelConfig, spellKind);
            }

            if (spellLevelConfig != null)
            {
                nextLevelPopup = spell.ToPopup(spellLevelConfig, spellKind);
            }

            // The row count comes from the current-level list when present, otherwise from the
            // next-level list; both lists are read by the same index.
            int n = currentLevelPopup != null ? currentLevelPopup.Count : nextLevelPopup.Count;
            for (int i = 0; i < n; i++)
            {
                // When there is no current-level list, as for a spell not learned yet, only
                // next-level values are shown, with no diff.
                if (currentLevelPopup == null)
                {
                    KeyValuePair<string, string> textValue = nextLevelPopup[i];
                    popupDescr += string.Format(textValue.Key, textValue.Value) + "\n";
                    continue;
                }

                if (nextLevelPopup == null)
                {
                    KeyValuePair<string, string> textValue = currentLevelPopup[i];
                    popupDescr += string.Format(textValue.Key, textValue.Value) + "\n";
                    continue;
                }

                KeyValuePair<string, string> currentPopup = currentLevelPopup[i];
                KeyValuePair<string, string> nextPopup = nextLevelPopup[i];
                
                float currentValue, nextValue;                
                string increment = string.Empty;
                // Numeric values get a rounded diff. Example: current "1.5" and next "2" give diff
                // 0.5, shown as the next value in yellow followed by "(+0.5)" in green. Equal
                // numbers add no suffix.
                if (float.TryParse(currentPopup.Value, out currentValue) && float.TryParse(nextPopup.Value, out nextValue))
                {
                    float diff = (float)Math.Round((decimal)(nextValue - currentValue), 3);
                    if (diff > 0)
                    {
                        increment = " [right] [ffff00]" + nextPopup.Value + "[-] [008800](+"+ diff + ")[-]";
                    }
                    else if (diff < 0)
                    {
                        increment = " [right] [ffff00]" + nextPopup.Value + "[-] [008800](" + diff + ")[-]";
                    }
                }
                else if (currentPopup.Value != nextPopup.Value)
                {
                    increment = " [right] [ffff00]" + nextPopup.Value + "[-]";
                }

                popupDescr += string.Format(currentPopup.Key, currentPopup.Value) + string.Empty + increment + "\n";
            }
        }
    }
}
