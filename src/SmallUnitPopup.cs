/*
 * Shows a small popup for one monster kind, where the local player can unlock or upgrade it with
 * gold or rubies. SetMonsterKind stores the kind, sets the corner image and calls
 * UpdatePopupContents. That method runs GetButtonState, and through it SetConfigs, to fill the
 * level, cost and config fields. It then runs SetPopupDescription to build the stat text and sets
 * both buy buttons from the chosen state. The buy handlers recompute the state before acting, so
 * they use current player data rather than what the popup last showed. After a purchase they save,
 * refresh the popup, and then either offer sharing or update dependent buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmallUnitPopup : DefaultSmallPopup
{
  public GameObject leftCornerObject;
  public UITexture leftCornerTexture;

  /// <summary>
  /// Key for every lookup in this class; it is set only through SetMonsterKind, which must run
  /// before the contents mean anything.
  /// </summary>
  internal MonsterKind monsterKind;

  // Used for calculation
  MonsterConfig monsterConfig;
  /// <summary>
  /// Config of the target level, which is the next level, or the max level once the next one would
  /// exceed it.
  /// </summary>
  MonsterLevelConfig monsterLevelConfig;
  /// <summary>
  /// Config of the level owned now; it is assigned only when currentLevel is above 0, so otherwise
  /// it keeps whatever an earlier refresh stored.
  /// </summary>
  MonsterLevelConfig monsterCurrentLevelConfig;

  /// <summary>
  /// Runs once the opening animation ends and lets the requirements object point out what the
  /// player lacks; it is skipped when no monster config has been loaded yet.
  /// </summary>
  protected override void AfterStartAnimation()
  {
    if (monsterConfig != null)
    {
      monsterConfig.Reqs.PopupLacking(localPlayer);
    }
  }

  internal void SetMonsterKind(MonsterKind kind)
  {
    monsterKind = kind;
    VersusImages.SetSingleTexture(leftCornerTexture, monsterKind, leftCornerObject, VersusImageKind.Small);
    UpdatePopupContents();
  }

  /// <summary>
  /// Reloads configs, then picks the button state. Missing config or player gives None. Below max
  /// with all requirements met gives Upgrade or Unlock, or their NoMoney variants when gold is
  /// short, split by whether the kind is already unlocked. Unmet requirements give LockedReqs if at
  /// least one is met, else LockedReqsAll. Reaching max gives MaxLevel. A maxLevel of 0 or less
  /// throws.
  /// </summary>
  void GetButtonState()
  {
    SetConfigs();

    if (monsterConfig == null || localPlayer == null)
    {
      unlockButtonState = UnlockButtonState.None;
      Debug.LogError("MonsterConfig or LocalPlayer == null");
    }
    else if (maxLevel > 0)
    {
      if (currentLevel < maxLevel)
      {
        // Requirements are checked before gold, so a player who misses them sees a locked state
        // however much gold they have.
        if (monsterConfig.Reqs.Fits(localPlayer))
        {
          if (localPlayer.EnoughGold(upgradeCost))
          {
            if (localPlayer.IsUnlocked(monsterKind))
            {
              unlockButtonState = UnlockButtonState.Upgrade;
            }
            else
            {
              unlockButtonState = UnlockButtonState.Unlock;
            }
          }
          else
          {
            if (localPlayer.IsUnlocked(monsterKind))
            {
              unlockButtonState = UnlockButtonState.UpgradeNoMoney;
            }
            else
            {
              unlockButtonState = UnlockButtonState.UnlockNoMoney;
            }
          }
        }
        else
        {
          if (monsterConfig.Reqs.FitsAtLeastOne(localPlayer))
          {
            unlockButtonState = UnlockButtonState.LockedReqs;
          }
          else
          {
            unlockButtonState = UnlockButtonState.LockedReqsAll;
          }
        } // Player fits upgrade level requests
      }
      else
      {
        unlockButtonState = UnlockButtonState.MaxLevel;

        // MaxLevel is already stored before this throw, so a level above the cap still leaves the
        // state set.
        if (maxLevel < currentLevel)
        {
          throw new System.Exception($"Unit already [ff0000]GREATER than max level: {currentLevel}/{maxLevel}[-]\n");
        }
      }
    }
    else
    {
      throw new System.Exception("Alarmo!!! maxlevel for " + monsterKind + "==0! Pipec!");
    }
  }

  /// <summary>
  /// Fills the level, cost and config fields read by the rest of the class. Example: currentLevel
  /// 3, nextLevel 4 and maxLevel 5 load the level 4 config and its gold cost. With nextLevel 6 and
  /// maxLevel 5 it loads the level 5 config and sets upgradeCost to -1.
  /// </summary>
  void SetConfigs()
  {
    currentHeroLevel = localPlayer.CurrentHeroLevel;

    // Current level in upgrade table
    currentLevel = localPlayer.MonsterLevel.ContainsKey(monsterKind)
      ? localPlayer.MonsterLevel[monsterKind].GetValue()
      : 0;
    // Next level in upgrade table
    nextLevel = localPlayer.GetNextUpgradeLevel(monsterKind);
    maxLevel = MonstersSetup.GetMaxLevel(monsterKind);

    // Endless mode lifts the cap to int.MaxValue, which also makes the upgrade label switch to its
    // endless format further down.
    if (localPlayer.IsEndlessUnlocked())
      maxLevel = int.MaxValue;

    monsterConfig = MonstersSetup.GetMonsterConfig(monsterKind, true);

    // Special attributes for level are contained in config object only
    if (currentLevel > 0)
      monsterCurrentLevelConfig = MonstersSetup.GetMonsterLevelConfig(monsterKind, currentLevel);

    // Picks the target level whose config and cost the popup shows.
    if (nextLevel <= maxLevel)
    {
      monsterLevelConfig = MonstersSetup.GetMonsterLevelConfig(monsterKind, nextLevel);
      upgradeCost = localPlayer.GetNextMonsterUpgradeCost(monsterKind, nextLevel);
    }
    else
    {
      monsterLevelConfig = MonstersSetup.GetMonsterLevelConfig(monsterKind, maxLevel);
      // -1 marks that no further upgrade exists; it still flows into the ruby conversion and the
      // button texts.
      upgradeCost = -1;
    }
  }

  /// <summary>
  /// Rebuilds everything visible. The order matters: GetButtonState fills the fields that
  /// SetPopupDescription and the labels below read.
  /// </summary>
  internal void UpdatePopupContents()
  {
    GetButtonState();

    SetPopupDescription();

    if (Session.IntegrationServiceExists() && Session.IntegrationService.CanShare())
    {
      UIUtils.SetEnabled(HeaderIconObject.transform, true);
      // The handler reads fields at click time, not the values from this refresh. A level above 1
      // shares an upgrade, otherwise an unlock.
      UIEventListener.Get(HeaderIconObject.gameObject).onClick = a =>
      {
        if (currentLevel > 1)
          Session.IntegrationService.ShareUpgrade(monsterKind, currentLevel, false);
        else
          Session.IntegrationService.ShareUnlock(monsterKind, false);
      };
    }
    else
    {
      UIUtils.SetEnabled(HeaderIconObject.transform, false);
    }

    int costInRubies = IntegrationService.GetGoldCostInRubies(upgradeCost);
    string buttonLabel = Localization.Get(monsterKind.ToString());
    string goldButtonText = string.Format(Localization.Get("Upgrade"), upgradeCost);
    string rubyButtonText = string.Format(Localization.Get("UpgradeForRuby"), costInRubies);
    // Red is the fallback, so a state not listed below, such as None, keeps red buttons.
    SmallPopupButton.ButtonType buttonType = SmallPopupButton.ButtonType.Red;
    switch (unlockButtonState)
    {
      case UnlockButtonState.LockedReqsAll:
        buttonType = SmallPopupButton.ButtonType.Removed;
        break;

      case UnlockButtonState.LockedReqs:
        buttonType = SmallPopupButton.ButtonType.Red;
        // A partly locked unit with a ruby price of 0 gets no buy buttons at all.
        if (costInRubies == 0)
          buttonType = SmallPopupButton.ButtonType.Removed;
        break;

      case UnlockButtonState.Unlock:
        buttonType = SmallPopupButton.ButtonType.Green;
        break;

      case UnlockButtonState.Upgrade:
        buttonType = SmallPopupButton.ButtonType.Green;
        break;

      case UnlockButtonState.MaxLevel:
        buttonType = SmallPopupButton.ButtonType.Removed;
        // At max level the header label is replaced by the max-level text that includes the cap.
        buttonLabel = string.Format(Localization.Get("UnitMaxLevel"), Localization.Get(monsterKind.ToString()), maxLevel);
        break;

      case UnlockButtonState.UpgradeNoMoney:
        buttonType = SmallPopupButton.ButtonType.Green;
        break;

      case UnlockButtonState.UnlockNoMoney:
        buttonType = SmallPopupButton.ButtonType.Green;
        break;
    }

    // Upgrade label passes current, next and max levels; in endless mode the max is dropped from
    // the arguments.
    switch (unlockButtonState)
    {
      case UnlockButtonState.Upgrade:
      case UnlockButtonState.UpgradeNoMoney:
        if (maxLevel < int.MaxValue)
          buttonLabel = string.Format(Localization.Get("UpgradeUnit"), Localization.Get(monsterKind.ToString()), currentLevel, nextLevel, maxLevel);
        else
          buttonLabel = string.Format(Localization.Get("UpgradeUnitEndless"), Localization.Get(monsterKind.ToString()), currentLevel, nextLevel);
        break;
    }

    // Unlock states swap both button texts and the header to unlock wording, using the same cost
    // figures.
    switch (unlockButtonState)
    {
      case UnlockButtonState.Unlock:
      case UnlockButtonState.UnlockNoMoney:
        goldButtonText = string.Format(Localization.Get("Unlock"), upgradeCost);
        rubyButtonText = string.Format(Localization.Get("UnlockForRuby"), costInRubies);
        buttonLabel = string.Format(Localization.Get("UnlockingUnit"), Localization.Get(monsterKind.ToString()));
        break;
    }

    // Assignment replaces the previous handlers, so repeated refreshes never stack click handlers.
    UIEventListener.Get(buttonUpgradeRuby).onClick = BuyForRubies;
    UIEventListener.Get(buttonUpgrade).onClick = BuyForGold;

    // RUBY upgrade button
    var upgradeThroughRuby = buttonUpgradeRuby.transform.FindChild("ButtonLabel").GetComponent<UILabel>();
    upgradeThroughRuby.text = string.Format(rubyButtonText, costInRubies);
    // Both buttons get the same button type, so they are shown, colored or removed together.
    SmallPopupButton.SetButtonColor(buttonType, upgradeThroughRuby,
      buttonUpgradeRuby.transform.FindChild("ButtonBg").GetComponent<UISprite>(),
      buttonUpgradeRuby.transform);

    // GOLD upgrade button
    var upgradeThroughGold = buttonUpgrade.transform.FindChild("ButtonLabel").GetComponent<UILabel>();
    upgradeThroughGold.text = goldButtonText;
    SmallPopupButton.SetButtonColor(buttonType, upgradeThroughGold,
      buttonUpgrade.transform.FindChild("ButtonBg").GetComponent<UISprite>(),
      buttonUpgrade.transform);

    // The description column holds the config's own popup text followed by the stat text built in
    // SetPopupDescription.
    SetContents(buttonLabel, SdUtils.GetSpriteName(monsterKind, "icon90"),
      Localization.Get(monsterKind.ToString()),
      Localization.Get(monsterKind + "Descr"),
      new string[] { monsterConfig.ToPopup(localPlayer), popupDescr });
  }

  /// <summary>
  /// Recomputes the state first, so a click acts on current gold and levels. NoMoney states open
  /// the gold payment window, passing UpdatePopupContents and a retry of this same handler. Every
  /// other state goes to UpgradeMonster with 0 rubies, which decides success.
  /// </summary>
  void BuyForGold(GameObject go)
  {
    GetButtonState();

    bool showPaymentWindow = false;
    switch (unlockButtonState)
    {
      case UnlockButtonState.UpgradeNoMoney:
      case UnlockButtonState.UnlockNoMoney:
        showPaymentWindow = true;
        break;
    }

    if (showPaymentWindow)
    {
      GuiBase.OpenGoldPaymentWindow(upgradeCost, "YouNeedMoreGoldDescr2", UpdatePopupContents,
        () => BuyForGold(go));
      return;
    }

    if (localPlayer.UpgradeMonster(monsterKind, 0))
    {
      // Show particles and save
      Session.SaveToServer(false, true, false);
      RunSuccessParticles(buttonUpgrade);
      // This refresh reruns SetConfigs, so currentLevel now holds the new level. That is why the
      // check below can spot a fresh unlock as level 1; it must stay after the refresh.
      UpdatePopupContents();

      if (currentLevel == 1)
      {
        // First level -- we're unlocked this unit!!!
        GuiBase.ShowShareUnitPopup(monsterKind, currentLevel);
      }
      else
      {
        // Later levels update the buttons that depend on this unit's level instead of offering a
        // share.
        DefaultUnlockButton.UpdateDependenciesGeneric(new SomeKind(monsterKind), currentLevel);
      }
    }
    else
    {
      // A failed gold purchase shows a message popup and leaves this popup as it is.
      SmallPopup.CallSmallPopup(transform, Localization.Get("CannotUpgrade"),
        SdUtils.GetSpriteName(monsterKind, "icon90"), string.Empty,
        string.Format(Localization.Get("CannotUpgradeUnit"),
        Localization.Get(monsterKind.ToString())), null, null, false);
    }
  }

  /// <summary>
  /// Recomputes the state so the ruby price comes from the refreshed upgradeCost. A failed
  /// UpgradeMonster opens the payment window, which refreshes this popup through its callback.
  /// </summary>
  void BuyForRubies(GameObject go)
  {
    GetButtonState();

    int costInRubies = IntegrationService.GetGoldCostInRubies(upgradeCost);

    if (localPlayer.UpgradeMonster(monsterKind, costInRubies))
    {
      // Show particles and save
      Session.SaveToServer(false, true, false);
      RunSuccessParticles(buttonUpgradeRuby);
      UpdatePopupContents();

      if (currentLevel == 1)
      {
        // First level -- we're unlocked this unit!!!
        GuiBase.ShowShareUnitPopup(monsterKind, currentLevel);
      }
      else
      {
        DefaultUnlockButton.UpdateDependenciesGeneric(new SomeKind(monsterKind), currentLevel);
      }
    }
    else
    {
      GuiBase.OpenPaymentWindow(UpdatePopupContents);
    }
  }

  /// <summary>
  /// Builds the stat text: each unit stat at the current level with its change at the next level,
  /// then a block per spell. The result goes into popupDescr.
  /// </summary>
  void SetPopupDescription()
  {
    var sb = new System.Text.StringBuilder(1024);

    List<KeyValuePair<string, string>> unitStatsCurrentLevel = null;

    if (monsterCurrentLevelConfig != null)
      unitStatsCurrentLevel = monsterCurrentLevelConfig.UnitLevelConfig.ToPopupList();

    var unitStats = monsterLevelConfig.UnitLevelConfig.ToPopupList();

    // The count comes from the current-level list when present, else from the next-level list.
    // Both lists are read by the same index, so they must list stats in the same order.
    int count = unitStatsCurrentLevel != null ? unitStatsCurrentLevel.Count : unitStats.Count;
    for (int i = 0; i < count; i++)
    {
      if (unitStatsCurrentLevel != null && unitStats != null)
      {
        // Values are compared as strings first; an unchanged value is printed once without a
        // difference.
        if (unitStatsCurrentLevel[i].Value != unitStats[i].Value)
        {
          string diff;
          // Both values must parse as floats here. Example: current "10" and next "12" print the
          // current line, then 12 with (+2). Current "12" and next "10" print 10 with (-2).
          if (float.Parse(unitStatsCurrentLevel[i].Value) > float.Parse(unitStats[i].Value))
            diff = " [right]  [ffff00]{0}[-] [008800](-{1})[-]";
          else
            diff = " [right]  [ffff00]{0}[-] [008800](+{1})[-]";

          sb.AppendFormat(unitStatsCurrentLevel[i].Key, unitStatsCurrentLevel[i].Value);
          sb.AppendFormat(diff, unitStats[i].Value, Mathf.Abs(float.Parse(unitStats[i].Value) - float.Parse(unitStatsCurrentLevel[i].Value)));
        }
        else
        {
          sb.AppendFormat(unitStatsCurrentLevel[i].Key, unitStatsCurrentLevel[i].Value);
        }
      }
      else if (unitStatsCurrentLevel != null)
      {
        sb.AppendFormat(unitStatsCurrentLevel[i].Key, unitStatsCurrentLevel[i].Value);
      }
      else
      {
        // With no current-level config, only next-level values are listed, so a unit not yet owned
        // shows what unlocking gives.
        sb.AppendFormat(unitStats[i].Key, unitStats[i].Value);
      }

      sb.AppendLine();
    }

    sb.AppendLine();
    foreach (var spellConfig in monsterConfig.SpellConfig)
    {
      var spellKind = spellConfig.SpellKind;
      var spell = PrefabLibrary.GetSpellPrefabConfig(spellKind, true);
      if (spell != null)
      {
        var spellMono = spell.GetComponent<Spell>();
        SpellLevelConfig spellLevelConfig = null;
        // Spell stats for the current level exist only once the unit is owned, and upgrade stats
        // only while the next level is within the cap.
        if (currentLevel > 0)
          spellLevelConfig = spellConfig.MakeLevel(currentLevel, currentHeroLevel);
        SpellLevelConfig spellUpgradeConfig = null;
        if (nextLevel <= maxLevel)
          spellUpgradeConfig = spellConfig.MakeLevel(nextLevel, currentHeroLevel);

        List<KeyValuePair<string, string>> spellStats = null;
        List<KeyValuePair<string, string>> spellUpgradeStats = null;
        if (spellLevelConfig != null)
          spellStats = spellMono.ToPopup(spellLevelConfig, spellKind);
        if (spellUpgradeConfig != null)
          spellUpgradeStats = spellMono.ToPopup(spellUpgradeConfig, spellKind);

        int spellStatCount = spellStats != null ? spellStats.Count : spellUpgradeStats.Count;
        // A spell with no stats is skipped entirely, heading included.
        if (spellStatCount == 0)
          continue;

        sb.Append("[ffff00]").Append(Localization.Get(spellKind.ToString())).Append("[-]\n");
        for (int i = 0; i < spellStatCount; i++)
        {
          if (spellStats == null)
          {
            var st = spellUpgradeStats[i];
            sb.AppendLine(string.Format(st.Key, st.Value));
          }
          else if (spellUpgradeStats == null)
          {
            var st = spellStats[i];
            sb.Append(string.Format(st.Key, st.Value))
            .AppendLine();
          }
          else
          {
            var st = spellStats[i];
            var upgSt = spellUpgradeStats[i];
            float stVal, upgStVal;
            string plusVal = string.Empty;
            // Unlike unit stats, these use TryParse. Non-numeric values fall back to a string
            // compare and show only the new value when it differs.
            if (float.TryParse(st.Value, out stVal) && float.TryParse(upgSt.Value, out upgStVal))
            {
              // The difference is rounded to 3 decimals through decimal. Example: 1.5 to 1.75
              // gives +0.25. A difference of 0 leaves plusVal empty, and a negative one carries
              // its own minus sign.
              var difVal = (float)System.Math.Round((decimal)(upgStVal - stVal), 3);
              if (difVal > 0)
                plusVal = " [right] [ffff00]" + upgSt.Value + "[-] [008800](+" + difVal + ")[-]";
              else if (difVal < 0)
                plusVal = " [right] [ffff00]" + upgSt.Value + "[-] [008800](" + difVal + ")[-]";
            }
            else if (st.Value != upgSt.Value)
            {
              plusVal = " [right] [ffff00]" + upgSt.Value + "[-]";
            }

            sb.Append(string.Format(st.Key, st.Value))
            .Append(plusVal)
            .Append("\n");
          }
        }

        sb.AppendLine();
      }
    }

    // Stored for UpdatePopupContents, which passes it to SetContents right after this call.
    popupDescr = sb.ToString();
  }
}
