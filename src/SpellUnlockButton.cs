/*
 * Drives one spell's unlock/upgrade button. SetSpellKind binds a spell and calls GetNewState.
 * GetNewState fills the level, cost and max-level fields through SetConfigs, picks a state from
 * requirements, gold and unlock status, and hands it to SetState. SetState restyles labels,
 * sprites and visibility from the fields SetConfigs filled, so SetConfigs must run first. Activate
 * opens the spell popup and gives it GetNewState. The static UpdateButtonsAndPopups finds the
 * scene's buttons and popups for one spell and refreshes each of them.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Linq;
using System;

public class SpellUnlockButton : DefaultUnlockButton
{
  internal  SpellKind spellKind;
  internal SpellConfig spellConfig;
  /// <summary>
  /// Label for the cast cost text, looked up in Awake from the child named "SpellDescr".
  /// </summary>
  UILabel smallSpellDescr;

  public void SetSpellKind(SpellKind spellKind)
  {
    initialized = true;
    this.spellKind = spellKind;
    this.buttonName.text = Localization.Get(spellKind.ToString());
    this.transform.name = spellKind.ToString();
    GetNewState();
  }

  void SetConfigs()
  {
    // A spell with no entry in HeroSpellLevel counts as level 0.
    currentLevel = Session.sessionPlayer.HeroSpellLevel.ContainsKey(spellKind) ? Session.sessionPlayer.HeroSpellLevel[spellKind].GetValue() : 0;
    currentHeroLevel = Session.sessionPlayer.CurrentHeroLevel;
    nextLevel = Session.sessionPlayer.GetNextUpgradeLevel(spellKind);
    maxLevel = SpellsSetup.GetMaxLevel(spellKind);
	  // In endless mode the cap becomes int.MaxValue, which SetState checks to show the level
	  // without a "/max" part.
	  if (Session.sessionPlayer.IsEndlessUnlocked ())
	  {
		  maxLevel = int.MaxValue;
	  }
    spellConfig = SpellsSetup.GetSpellConfig(spellKind);
    // Past the cap the cost is set to -1, and SetState still writes that value into the gold
    // labels.
    if (nextLevel <= maxLevel) {
        upgradeCost = Session.sessionPlayer.GetNextSpellUpgradeCost(spellKind, 0);
    } else {
      upgradeCost = -1;
    }
  }
  public void SetPositionIndex(int i)
  {
    if (UI.IsPhone)
    {
      // Phone layout is one column with 320 units between rows, starting at y=55, at double scale;
      // e.g. i=2 gives y=-585.
      transform.localPosition = new Vector3(0, -320 * i + 55, 0);
      transform.localScale = new Vector3(2, 2, 1);
    }
    else
    {
      // Two columns from i%2 and rows from i/2 with integer division; the x shift of 235 applies
      // only while i/4 is 0. E.g. i=3 gives (246, -68), and i=5 gives (481, -236).
      transform.localPosition = new Vector3(481 * (i % 2) - 235 * (1 - (i / 4)), -168 * (i / 2) + 100, -30);
    }
  }

  void Awake()
  {
    ManualAwake();
    // If the child "SpellDescr" is missing, FindChild yields null and the GetComponent call
    // throws.
    smallSpellDescr = this.transform.FindChild("SpellDescr").GetComponent<UILabel>();
  }

  /// <summary>
  /// Checks run in a fixed order: cap, then requirements, then gold, then whether the spell is
  /// unlocked. E.g. all requirements met, not enough gold, and already unlocked gives
  /// UpgradeNoMoney.
  /// </summary>
  protected internal override void GetNewState()
  {
    SetConfigs();
    UnlockButtonState newState;
    // A max level of 0 or less throws instead of producing a state.
    if (maxLevel > 0)
    {
      if (currentLevel < maxLevel)
      {
        if (spellConfig.Reqs.Fits(Session.sessionPlayer))
        {
          if (Session.sessionPlayer.EnoughGold(upgradeCost))
          {
            if (!Session.sessionPlayer.IsUnlocked(spellKind))
            {
              newState = UnlockButtonState.Unlock;
            }
            else
            {
              newState = UnlockButtonState.Upgrade;
            }
          }
          else
          {
            if (!Session.sessionPlayer.IsUnlocked(spellKind))
            {
              newState = UnlockButtonState.UnlockNoMoney;
            }
            else
            {
              newState = UnlockButtonState.UpgradeNoMoney;
            }
          }
        }
        else
        {
          // If only some requirements fit, the state is LockedReqs; if none fit, it is
          // LockedReqsAll.
          if (spellConfig.Reqs.FitsAtLeastOne(Session.sessionPlayer))
          {
            newState = UnlockButtonState.LockedReqs;
          }
          else
          {
            newState = UnlockButtonState.LockedReqsAll;
          }
        }
      }
      else
      {
        newState = UnlockButtonState.MaxLevel;
        // A level above the cap throws here, so SetState is never reached for it.
        if (maxLevel < currentLevel)
        {
          throw new Exception("Spell already [ff0000]GREATER than max level: " + currentLevel + "/" + maxLevel + "[-]\n");
        }
      }
    }
    else
    {
      throw new Exception("Alarmo!!! maxlevel for " + spellKind + "==0! Pipec!");
    }

    SetState(newState);
  }

  void SetState(UnlockButtonState newUnlockButtonState)
  {
    unlockButtonState = newUnlockButtonState;
    icon.spriteName = SdUtils.GetSpriteName(spellKind, "86x80", 0);
    // The lines up to the switch set colors, sprites, labels, price placement and visibility back
    // to defaults, so a state change does not carry over these settings from the last state.
    var visibleExpBorder = false;
    bool levelObjActive = false;
    labelGold.color = NGUIText.ParseColor("F7C41A", 0);
    // Change borders, visibility etc
    buttonName.color = Color.white;
    ButtonBackground.spriteName = "unlock-small-panel";
    if (maxLevel == Int32.MaxValue)
    {
      this.level.text = string.Format("{0}", currentLevel);
    }
    else
    {
      this.level.text = string.Format("{0}/{1}", currentLevel, maxLevel);
    }
    var sb = new StringBuilder(256);
    if (!spellConfig.CastCost.IsEmpty())
    {
      // The localized format gets a newline as {0} and the cast cost as {1}.
      sb.Append(string.Format(Localization.Get("CastCost"), "\n", spellConfig.CastCost));
    }
    smallSpellDescr.text = sb.ToString();
    NGUITools.SetActive(smallSpellDescr.gameObject, true);
    labelGold.text = "[gold] " + upgradeCost;
    goldBuyLabel.text = "[gold] " + upgradeCost;
    reqsDescr.text = string.Empty;

    UIButtonScale buttonScript = this.transform.GetComponent<UIButtonScale>();
    buttonScript.enabled = false;
    price.localPosition = new Vector2(15,0);
    price.localScale = new Vector2(1,1);

    NGUITools.SetActive(price.gameObject, true);
    NGUITools.SetActive(PriceBuy.gameObject, false);
    NGUITools.SetActive(frame.gameObject, true);
    NGUITools.SetActive(frameBg.gameObject, true);
    NGUITools.SetActive(buttonName.gameObject, true);
    NGUITools.SetActive(icon.gameObject, true);
    collider.enabled = true;
    // For LockedReqsAll, enabling is left to its case below, which disables the transform unless
    // GlobalSetup.Cheats is set.
    if (unlockButtonState != UnlockButtonState.LockedReqsAll)  // Locked Req All  - special case
    {
      UIUtils.SetEnabled(this.transform, true);
    }
    switch (newUnlockButtonState)
    {
        // LockedReqsAll hides the icon, price, frame and description, leaving only the name on a
        // locked panel.
        case UnlockButtonState.LockedReqsAll:
            ButtonBackground.spriteName = "unlock-small-panel-locked";
            if (!GlobalSetup.Cheats)
            {
              UIUtils.SetEnabled(this.transform, false);
            }
            NGUITools.SetActive(price.gameObject, false);
            NGUITools.SetActive(smallSpellDescr.gameObject, false);
            NGUITools.SetActive(frame.gameObject, false);
            NGUITools.SetActive(frameBg.gameObject, false);
            NGUITools.SetActive(icon.gameObject, false);
            break;
        // LockedReqs shows the requirement text and moves the price to (-150, -43) at half size.
        case UnlockButtonState.LockedReqs:
            buttonName.color = new Color(1f, 0f, 0f, 0.6f);
            icon.spriteName = "unknown-unit";
            reqsDescr.text = string.Format(Localization.Get("Requirements"), spellConfig.Reqs.ToString(Session.sessionPlayer));
            price.localPosition = new Vector2(-150, -43);
            price.localScale = new Vector2(0.5f, 0.5f);
            NGUITools.SetActive(smallSpellDescr.gameObject, false);
      break;


    // Both unlock states hide the normal price and show PriceBuy in its place.
    case UnlockButtonState.UnlockNoMoney:
      buttonScript.enabled = true;
      upgradeArrow.spriteName = "unlock-green";
      visibleExpBorder = true;
      NGUITools.SetActive(price.gameObject, false);
      NGUITools.SetActive(smallSpellDescr.gameObject, false);
      NGUITools.SetActive(PriceBuy.gameObject, true);
      break;
    case UnlockButtonState.Unlock:
      buttonScript.enabled = true;
      upgradeArrow.spriteName = "unlock-green";
      visibleExpBorder = true;
      NGUITools.SetActive(price.gameObject, false);
      NGUITools.SetActive(smallSpellDescr.gameObject, false);
      NGUITools.SetActive(PriceBuy.gameObject, true);
      break;
    // Both upgrade states keep the price visible and show the level object and upgrade arrow.
    case UnlockButtonState.UpgradeNoMoney:
      levelObjActive = true;
      buttonScript.enabled = true;
      upgradeArrow.spriteName = "upgrade-green";
      visibleExpBorder = true;

      break;
    case UnlockButtonState.Upgrade:
      levelObjActive = true;
      visibleExpBorder = true;
      upgradeArrow.spriteName = "upgrade-green";
      buttonScript.enabled = true;
      break;
    case UnlockButtonState.MaxLevel:
      buttonName.color = NGUIText.ParseColor("FFBD44", 0);
      reqsDescr.text = string.Format(Localization.Get("SpellAlreadyMaxLevel"), maxLevel);
      level.color = new Color(1, 1, 0);
      levelObjActive = true;
      NGUITools.SetActive(price.gameObject, false);
      break;
    }

    // The flags set in the switch decide whether the arrow and the level object are shown.
    NGUITools.SetActive(upgradeArrow.gameObject, visibleExpBorder);
    NGUITools.SetActive(levelObject, levelObjActive);
  }

  protected override void Activate(GameObject go) {
    // GetNewState is passed as a delegate, so the popup can make this button recompute its state.
    GuiBase.ShowSmallSpellPopup(spellKind, Session.sessionPlayer, GetNewState);
  }

  /// <summary>
  /// Scans active objects in the whole scene and returns an empty list when none match.
  /// </summary>
  public static List<SpellUnlockButton> FindButton(SpellKind spellKind)
  {
    var lst = new List<SpellUnlockButton>();
    SpellUnlockButton[] objs = (SpellUnlockButton[])GameObject.FindObjectsOfType(typeof(SpellUnlockButton));
    foreach (SpellUnlockButton button in objs)
    {
      if (button.spellKind == spellKind)
      {
        lst.Add(button);
      }
    }
    return lst;
  }

  public static List<SmallSpellPopup> FindPopup(SpellKind spellKind)
  {
    var lst = new List<SmallSpellPopup>();
    SmallSpellPopup[] objs = (SmallSpellPopup[])GameObject.FindObjectsOfType(typeof(SmallSpellPopup));
    foreach (SmallSpellPopup btn in objs)
    {
      if (btn.spellKind == spellKind)
      {
        lst.Add(btn);
      }
    }
    return lst;
  }

  /// <summary>
  /// Used after a spell changes, so every visible button and popup for it shows the new state.
  /// </summary>
  public static void UpdateButtonsAndPopups(SpellKind spellKind)
  {
    foreach (var button in FindButton(spellKind)) {
      button.GetNewState();
    }
    foreach (var popup in FindPopup(spellKind)) {
      popup.UpdatePopupContents();
    }
  }
}
