/*
 * Drives one unit's unlock/upgrade button: it reads the session player's levels, gold and
 * requirement status for its MonsterKind, picks an UnlockButtonState and rearranges the inherited
 * button widgets to match. SetMonsterKind follows Awake; it sets the kind and runs GetNewState,
 * which calls SetConfigs first so the state decision sees fresh level and cost values. SetState
 * resets the widgets to a default layout and then applies the differences for one state. Clicking
 * opens a small unit popup, and the static UpdateButtonsAndPopups refreshes every live button and
 * popup of a kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitUnlockButton : DefaultUnlockButton
{
    internal MonsterKind monsterKind;
    internal MonsterConfig monsterConfig;
    /// <summary>
    /// Stats for nextLevel, or for maxLevel once no further upgrade exists; shown when the unit has
    /// no current level.
    /// </summary>
    private MonsterLevelConfig monsterLevelConfig;
    /// <summary>
    /// Assigned only when currentLevel &gt; 0 and never cleared, so a value from an earlier call
    /// can remain.
    /// </summary>
    private MonsterLevelConfig monsterCurrentLevelConfig;

    private Transform otherPrice;
    private UILabel labelHealth;
    private UILabel labelTime;

    private void Awake()
    {
        ManualAwake();

        // Expects an OtherIcons child holding LabelHealth and LabelTime; if one is absent,
        // FindChild returns null and the next call throws.
        otherPrice = transform.FindChild("OtherIcons");
        labelHealth = otherPrice.FindChild("LabelHealth").GetComponent<UILabel>();
        labelTime = otherPrice.FindChild("LabelTime").GetComponent<UILabel>();
    }

    public void SetMonsterKind(MonsterKind monsterKind)
    {
        initialized = true;
        this.monsterKind = monsterKind;

        buttonName.text = Localization.Get(monsterKind.ToString());
        // Renames the game object to the kind, which makes each button identifiable in the
        // hierarchy.
        transform.name = monsterKind.ToString();
        
        GetNewState();
    }

    public void SetPositionIndex(int i)
    {
        // Phone layout is one column 320 units apart starting at y = 55, with double scale; e.g. i
        // = 2 gives y = -585.
        if (UI.IsPhone)
        {
            transform.localPosition = new Vector3(0, -320*i + 55, 0);
            transform.localScale = new Vector3(2, 2, 1);
        }
        else
        {
            // Two columns 148 apart using integer division: i = 0 gives (-235, 155), i = 1 gives
            // (246, 155), i = 2 gives (-235, 7). The -235 * (1 - i / 6) term shifts the columns
            // 235 to the right for each block of six, so i = 6 lands at (0, -289).
            transform.localPosition = new Vector3(481 * (i % 2) - 235 * (1 - i / 6), -148 * (i / 2) + 155, -30);
        }
    }

    private void SetConfigs()
    {
        currentHeroLevel = Session.sessionPlayer.CurrentHeroLevel;

        // A kind missing from the player's level map counts as level 0.
        currentLevel = (Session.sessionPlayer.MonsterLevel.ContainsKey(monsterKind)) ? Session.sessionPlayer.MonsterLevel[monsterKind].GetValue() : 0;
        
        nextLevel = Session.sessionPlayer.GetNextUpgradeLevel(monsterKind);

        maxLevel = MonstersSetup.GetMaxLevel(monsterKind);
        // With endless unlocked the cap becomes int.MaxValue, which also makes the level label
        // drop its "/max" part.
        if (Session.sessionPlayer.IsEndlessUnlocked())
        {
           maxLevel = int.MaxValue;
        }

        monsterConfig = MonstersSetup.GetMonsterConfig(monsterKind, true);
        if (currentLevel > 0)
        {
            monsterCurrentLevelConfig = MonstersSetup.GetMonsterLevelConfig(monsterKind, currentLevel);
        }
        
        // Past the cap, stats come from the max-level config and upgradeCost is set to -1.
        if (nextLevel <= maxLevel)
        {
            monsterLevelConfig = MonstersSetup.GetMonsterLevelConfig(monsterKind, nextLevel);

            upgradeCost = Session.sessionPlayer.GetNextMonsterUpgradeCost(monsterKind, nextLevel);
        }
        else
        {
            monsterLevelConfig = MonstersSetup.GetMonsterLevelConfig(monsterKind, maxLevel);

            upgradeCost = -1;
        }
    }

    internal protected override void GetNewState()
    {
        SetConfigs();
        
        UnlockButtonState newUnlockButtonState;

        // Checks run in order: a positive cap, below the cap, all requirements met, enough gold,
        // then already unlocked. E.g. an unlocked unit with requirements met but too little gold
        // becomes UpgradeNoMoney.
        if (maxLevel > 0)
        {
            if (currentLevel < maxLevel)
            {
                if (monsterConfig.Reqs.Fits(Session.sessionPlayer))
                {
                    if (Session.sessionPlayer.EnoughGold(upgradeCost))
                    {
                        if (Session.sessionPlayer.IsUnlocked(monsterKind))
                        {
                            newUnlockButtonState = UnlockButtonState.Upgrade;
                        }
                        else
                        {
                            newUnlockButtonState = UnlockButtonState.Unlock;
                        }
                    }
                    else
                    {
                        if (Session.sessionPlayer.IsUnlocked(monsterKind))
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
                    // Partly met requirements give LockedReqs, which lists them; none met gives
                    // LockedReqsAll, which hides the content.
                    if (monsterConfig.Reqs.FitsAtLeastOne(Session.sessionPlayer))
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
                // currentLevel equal to the cap is MaxLevel; above it throws before SetState runs,
                // so the widgets keep their previous look.
                if (maxLevel < currentLevel)
                {
                    throw new Exception("Unit already [ff0000]GREATER than max level: " + currentLevel + "/" + maxLevel + "[-]\n");
                }
            }
        }
        else
        {
            throw new Exception("Alarmo!!! maxlevel for " + monsterKind + "==0! Pipec!");
        }

        SetState(newUnlockButtonState);
    }

    private void SetState(UnlockButtonState newUnlockButtonState)
    {
        unlockButtonState = newUnlockButtonState;
        
        var dirArrow = false;
        var levelObj = false;

        icon.spriteName = SdUtils.GetSpriteName(monsterKind, "icon90");

        buttonName.color = Color.white;
        ButtonBackground.spriteName = "unlock-small-panel";

        if (maxLevel == int.MaxValue)
        {
            level.text = currentLevel.ToString();
        }
        else
        {
            level.text = currentLevel + "/" + maxLevel;
        }

        // Shows current-level build time and HP when a current config exists, otherwise those of
        // the next or max level.
        if (monsterCurrentLevelConfig != null)
        {
            labelTime.text = string.Format("{0:0}", monsterCurrentLevelConfig.BuildCooldown);
            labelHealth.text = string.Format("{0:0}", monsterCurrentLevelConfig.UnitLevelConfig.MaxHP);
        }
        else if (monsterLevelConfig != null) 
        {
 
            labelTime.text = string.Format("{0:0}", monsterLevelConfig.BuildCooldown);
            labelHealth.text = string.Format("{0:0}", monsterLevelConfig.UnitLevelConfig.MaxHP);
        }
        
        labelGold.text = "[gold] " + upgradeCost;
        goldBuyLabel.text = "[gold] " + upgradeCost;

        reqsDescr.text = string.Empty;
        var curScale = transform.GetComponent<UIButtonScale>();
        curScale.enabled = false;

        price.localPosition = new Vector2(15, 0);
        price.localScale = new Vector2(1, 1);

        NGUITools.SetActive(price.gameObject, true);
        NGUITools.SetActive(otherPrice.gameObject, true);

        NGUITools.SetActive(PriceBuy.gameObject, false);
        NGUITools.SetActive(frame.gameObject, true);
        NGUITools.SetActive(frameBg.gameObject, true);
        NGUITools.SetActive(buttonName.gameObject, true);
        NGUITools.SetActive(icon.gameObject, true);

        // Re-enables the button for every other state, undoing a disable left by an earlier
        // LockedReqsAll call.
        if (unlockButtonState != UnlockButtonState.LockedReqsAll)
        {
            UIUtils.SetEnabled(transform, true);
        }

        switch (unlockButtonState)
        {
            // Only the locked background remains visible; with GlobalSetup.Cheats on, the button
            // also stays enabled.
            case UnlockButtonState.LockedReqsAll :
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
            case UnlockButtonState.LockedReqs :
                buttonName.color = new Color(1, 0, 0, 0.6f);
                icon.spriteName = "unknown-unit";
                reqsDescr.text = string.Format(Localization.Get("Requirements"), monsterConfig.Reqs.ToString(Session.sessionPlayer));

                // Shrinks the price to half size and moves it aside next to the requirements text.
                price.localPosition = new Vector2(-150, -43f);
                price.localScale = new Vector2(0.5f, 0.5f);

                NGUITools.SetActive(otherPrice.gameObject, false);

                break;
            // Both unlock states swap the normal price for the buy price; they differ only in the
            // state value stored.
            case UnlockButtonState.UnlockNoMoney:
                curScale.enabled = true;
                upgradeArrow.spriteName = "unlock-green";
                dirArrow = true;

                NGUITools.SetActive(price.gameObject, false);
                NGUITools.SetActive(otherPrice.gameObject, false);

                NGUITools.SetActive(PriceBuy.gameObject, true);
                
                break;
            case UnlockButtonState.Unlock:
                curScale.enabled = true;
                upgradeArrow.spriteName = "unlock-green";
                dirArrow = true;

                NGUITools.SetActive(price.gameObject, false);
                NGUITools.SetActive(otherPrice.gameObject, false);

                NGUITools.SetActive(PriceBuy.gameObject, true);
                
                break;
            // Upgrade states keep the normal price and show the level object.
            case UnlockButtonState.UpgradeNoMoney:
                levelObj = true;

                curScale.enabled = true;
                upgradeArrow.spriteName = "upgrade-green";
                dirArrow = true;
                break;
            case UnlockButtonState.Upgrade:
                levelObj = true;

                dirArrow = true;
                upgradeArrow.spriteName = "upgrade-green";

                curScale.enabled = true;
                
                break;
            case UnlockButtonState.MaxLevel:
                // Gold name color parsed from hex, with a yellow level label and the max-level
                // message.
                buttonName.color = NGUIText.ParseColor("FFBD44", 0);
                reqsDescr.text = string.Format(Localization.Get("UnitAlreadyMaxLevel"), maxLevel);
                level.color = new Color(1, 1, 0);
                levelObj = true;

                NGUITools.SetActive(price.gameObject, false);
                break;
        }
        
        // The arrow shows for the four unlock/upgrade states, and the level object for the upgrade
        // states and MaxLevel.
        NGUITools.SetActive(upgradeArrow.gameObject, dirArrow);
        NGUITools.SetActive(levelObject, levelObj);
    }

    protected override void Activate(GameObject go)
    {
        // Hands GetNewState to the popup as the callback for refreshing this button.
        GuiBase.ShowSmallUnitPopup(monsterKind, Session.sessionPlayer, GetNewState);
    }

    public static List<UnitUnlockButton> FindButton(MonsterKind monsterKind)
    {
        var buttons = new List<UnitUnlockButton>();
        // Scans the loaded scene for every button of this type each call, so the cost grows with
        // the scene.
        UnityEngine.Object[] list = FindObjectsOfType(typeof(UnitUnlockButton));
        foreach (UnitUnlockButton ub in list)
        {
            if (ub.monsterKind == monsterKind)
            {
                buttons.Add(ub);
            }
        }

        return buttons;
    }

    public static List<SmallUnitPopup> FindPopup(MonsterKind monsterKind)
    {
        var popups = new List<SmallUnitPopup>();
        UnityEngine.Object[] list = FindObjectsOfType(typeof(SmallUnitPopup));
        foreach (SmallUnitPopup ub in list)
        {
            if (ub.monsterKind == monsterKind)
            {
                popups.Add(ub);
            }
        }

        return popups;
    }

    /// <summary>
    /// Refreshes buttons before popups for the given kind.
    /// </summary>
    public static void UpdateButtonsAndPopups(MonsterKind monsterKind)
    {
        var buttons = FindButton(monsterKind);
        foreach (var button in buttons)
        {
            button.GetNewState();
        }

        var popups = FindPopup(monsterKind);
        foreach (var popup in popups)
        {
            popup.UpdatePopupContents();
        }
    }
}
