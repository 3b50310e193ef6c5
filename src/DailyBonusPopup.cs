/// <summary>
/// Shows the daily login bonus. SetBonus stores the response, may share it automatically, and picks
/// the share or close buttons. It also fills the reward text and icon and highlights the current
/// day in the Days row. The day index is wrapped to the row's length and written back into the
/// stored response. Share later passes that response to the integration service and closes the
/// popup, so SetBonus must run before Share.
/// </summary>
public class DailyBonusPopup : IngamePopup {
    public System.Collections.Generic.List<TextureStates> Days;

    public UILabel HeaderLabel;

    public UILabel RewardLabel;

    public UnityEngine.GameObject GoldIcon;

    public UnityEngine.GameObject RubyIcon;

    public UnityEngine.GameObject ArtIcon;

    public UnityEngine.GameObject ShareButtons;

    public UnityEngine.GameObject CloseButtons;

    private BonusResponse bonus;

    //
    // Метод: обработчик события нажатия на кнопку "Поделиться".
    //
    public void Share() {
        // A manual share passes false for the automatic flag, and the popup closes right after.
        ShareAction(false);
        Close();
    }

    /// <summary>
    /// The automatic share in SetBonus and the manual Share button both go through here with the
    /// same stored bonus.
    /// </summary>
    private void ShareAction(bool automatic) {
        Session.IntegrationService.ShareBonus(bonus, automatic);
    }

    //
    // Метод: Показывает информацию о призе и подготавливает состав виджетов окна.
    // 
    // Параметры:
    //   newbonus: Бонус, который нужно показать.
    //
    internal void SetBonus(BonusResponse newbonus) {
        bonus = newbonus;
        // This runs before the day is wrapped below, so an automatic share sees the day exactly as
        // it was received.
        if (Session.IntegrationService.AutoShare()) {
            ShareAction(true);
        }

        // Exactly one of the two button groups is visible: the share buttons when sharing is
        // possible, the close buttons otherwise.
        bool canShare = Session.IntegrationService.CanShare();
        NGUITools.SetActive(ShareButtons, canShare);
        NGUITools.SetActive(CloseButtons, !canShare);

        // Only the icon for the reward type is switched on, and any other type leaves the text and
        // icons as they are. Item rewards show a localized name instead of an amount.
        switch (bonus.rewardType) {
            case RewardType.RUBIES:
                RewardLabel.text = bonus.amount + " [ruby]";
                NGUITools.SetActive(RubyIcon, true);
                break;
            case RewardType.GOLD:
                RewardLabel.text = bonus.amount + " [gold]";
                NGUITools.SetActive(GoldIcon, true);
                break;
            case RewardType.ITEM:
                RewardLabel.text = Localization.Get(bonus.name);
                NGUITools.SetActive(ArtIcon, true);
                break;
        }

        // Wraps the day into the row and writes it back into the response. With 7 days, a day
        // value of 9 becomes 2: the header shows day 3, days 0 and 1 are drawn normal and day 2
        // active. An empty Days list throws here on division by zero.
        bonus.day = bonus.day % Days.Count;
        HeaderLabel.text = string.Format(Localization.Get("DailyCongratsDescrLong"), bonus.day + 1);

        // Days before the current one get the normal look, and days after it are left untouched.
        for (int dayIndex = 0; dayIndex < bonus.day; dayIndex++) {
            if (dayIndex < Days.Count) {
                SetNormalDay(Days[dayIndex]);
            }
        }
        if (bonus.day < Days.Count) {
            SetActiveDay(Days[bonus.day]);
        }
    }

    /// <summary>
    /// Sets the active widget state. If the day has a child named Label, that label gets the
    /// highlight text and effect colors.
    /// </summary>
    private void SetActiveDay(TextureStates day) {
        day.SetState(WidgetState.Active, true);
        UnityEngine.Transform labelTransform = day.transform.FindChild("Label");
        if (labelTransform != null) {
            UILabel label = labelTransform.GetComponent<UILabel>();
            label.color = NGUIText.ParseColor("FFFDC3", 0);
            label.effectColor = new UnityEngine.Color(1f, 0.64f, 0f, 0.28f);
        }
    }

    /// <summary>
    /// Counterpart of SetActiveDay for past days: it sets the normal state and the other pair of
    /// label colors.
    /// </summary>
    private void SetNormalDay(TextureStates day) {
        day.SetState(WidgetState.Normal, true);
        UnityEngine.Transform labelTransform = day.transform.FindChild("Label");
        if (labelTransform != null) {
            UILabel label = labelTransform.GetComponent<UILabel>();
            label.color = NGUIText.ParseColor("C3FFFC", 0);
            label.effectColor = new UnityEngine.Color(0f, 0.79f, 1f, 0.28f);
        }
    }
}
