/// <summary>
/// Lets the player pick a difficulty for a campaign level before loading it. SetLevel stores the
/// level, shows the versus images and both account buttons, then calls Init. Init fills the star
/// requirement, a ruby purchase offer when stars are short, the level texts, per-difficulty rewards
/// and checks, and the click handlers. Init runs again after a successful star purchase, so each
/// step reassigns text, visibility and handlers instead of adding to them. A difficulty click sets
/// the session level and the player's difficulty, then loads.
/// </summary>
public class DifficultySelector : IngamePopup {
    internal LevelConfig currentLevel;

    internal SessionPlayer localPlayer;

    public UnityEngine.GameObject buyStarsButton;

    public UnityEngine.Transform easyButton;

    public UnityEngine.Transform normalButton;

    public UnityEngine.Transform hardButton;

    public UnityEngine.Transform madButton;

    public UILabel levelNameLabel;

    public UILabel levelDescrLabel;

    public UILabel starsCountLabel;

    public UILabel oneTimeLabel;

    public UITexture leftUnit;

    public UITexture rightUnit;

    public FriendSmallButton MyAccount;

    public FriendSmallButton EnemyAccount;

    public UISprite mainPanel;

    /// <summary>
    /// Sets the session level and the player's difficulty before the load call, which takes no
    /// arguments.
    /// </summary>
    private void LoadLevel(DifficultyLevel difficultyLevel) {
        Session.CurrentLevel = currentLevel;
        currentPlayer.DifficultyLevel = difficultyLevel;
        Session.LoadCurrentGameLevelOrComix();
    }

    //
    // Метод: Показывает информацию о наградах и призах и подготавливает состав всплывающих окон.
    // 
    // Параметры:
    //   levelConfig: Конфигурационный файл с параметрами уровня.
    //
    public void SetLevel(LevelConfig levelConfig) {
        currentLevel = levelConfig;
        MonsterKind myMonster = Session.GetMyMonsterKind();
        MonsterKind enemyMonster = Session.GetEnemyMonster(currentLevel, false);

        if (leftUnit != null && rightUnit != null) {
            // The monster kinds are passed by ref, so the account buttons below use whatever
            // values SetTextures leaves in them.
            VersusImages.SetTextures(leftUnit, rightUnit, ref myMonster, ref enemyMonster, VersusImageKind.Small);
        }

        if (MyAccount != null && EnemyAccount != null) {
            // Without an integration service, the player's button is filled from the monster kind
            // alone.
            if (Session.IntegrationServiceExists()) {
                MyAccount.SetFriendInfo(Session.IntegrationService.GetMyInfo(), myMonster);
            } else {
                MyAccount.SetFriendInfo(myMonster);
            }
            EnemyAccount.SetFriendInfo(enemyMonster);
        }

        Init();
    }

    private void Init() {
        string levelName = currentLevel.Name;
        // buttons and levels are parallel arrays: index i of one matches index i of the other,
        // from Easy through Insane.
        UnityEngine.Transform[] buttons = { easyButton, normalButton, hardButton, madButton };
        DifficultyLevel[] levels = { DifficultyLevel.Easy, DifficultyLevel.Normal, DifficultyLevel.Hard, DifficultyLevel.Insane };

        int earnedStars = currentPlayer.GetTotalStarsEarnedAndBought(currentPlayer.CurrentCampaign);
        int neededStars = CampaignSetup.Campaigns[currentPlayer.CurrentCampaign].GetNeededStartForLevel(currentLevel.Index);

        // With enough stars, every difficulty button and the one-time label are shown and the
        // purchase button is hidden. Otherwise it is the reverse, and the counts are drawn with a
        // different color tag.
        if (currentPlayer.IsStarsEnoughtForLevel(levelName, currentPlayer.CurrentCampaign)) {
            starsCountLabel.text = "[00dd00]" + earnedStars + "[-] / " + neededStars + " [star]";
            foreach (UnityEngine.Transform button in buttons) {
                NGUITools.SetActive(button.gameObject, true);
            }
            NGUITools.SetActive(oneTimeLabel.gameObject, true);
            NGUITools.SetActive(buyStarsButton, false);
        } else {
            int missingStars = neededStars - earnedStars;
            // Rounds the ruby cost up. With a ratio of 10 and 3 missing stars the cost is 30
            // rubies, and the label's second value is 30 / 10 = 3 stars.
            int neededRuby = (int)UnityEngine.Mathf.Ceil(missingStars * RubySetup.StarToRubyRatio);
            NGUITools.SetActive(buyStarsButton, true);
            buyStarsButton.transform.FindChild("Label").GetComponent<UILabel>().text =
                string.Format(Localization.Get("UnlockStarsForRuby"), neededRuby, neededRuby / RubySetup.StarToRubyRatio);
            // On a successful conversion the gold and ruby display is refreshed and Init rebuilds
            // the popup with the new star total. If the service is missing or the conversion
            // fails, the payment window opens instead.
            UIEventListener.Get(buyStarsButton).onClick = clicked => {
                if (Session.IntegrationServiceExists() && Session.IntegrationService.ConvertRubiesToStars(neededRuby)) {
                    currentPlayer.NotifyGoldAndRubies();
                    Init();
                } else {
                    if (!Session.IntegrationServiceExists()) {
                        UnityEngine.Debug.LogError("Session.IntegrationService raven Nullllllll");
                    }
                    GuiBase.OpenPaymentWindow(null);
                }
            };
            foreach (UnityEngine.Transform button in buttons) {
                NGUITools.SetActive(button.gameObject, false);
            }
            NGUITools.SetActive(oneTimeLabel.gameObject, false);
            starsCountLabel.text = "[FF0000]" + earnedStars + "[-] / " + neededStars + " [star]";
        }

        // Endless levels show the next endless level number and a shared description. Other levels
        // use localization keys built from the level name plus Name or Descr.
        if (levelNameLabel != null) {
            if (currentLevel.EndlessIndex > 0) {
                levelNameLabel.text = string.Format(Localization.Get("EndlessLevelIndex"), currentPlayer.GetNextEndlessLevel());
                if (levelDescrLabel != null) {
                    Utils.Localize(levelDescrLabel, "EndlessDescription");
                }
            } else {
                Utils.Localize(levelNameLabel, levelName + "Name");
                if (levelDescrLabel != null) {
                    Utils.Localize(levelDescrLabel, levelName + "Descr");
                }
            }
        }

        // completedStars ends as one more than the highest completed difficulty; with Easy and
        // Normal done it is 2. Check marks are hidden only for uncompleted difficulties.
        int completedStars = 0;
        for (int i = 0; i < buttons.Length; i++) {
            if (!currentPlayer.IsLevelCompletedAt(levelName, levels[i])) {
                NGUITools.SetActive(buttons[i].FindChild("Check").gameObject, false);
            } else {
                completedStars = i + 1;
            }
        }

        // Each button shows the stars still to gain at that difficulty, i + 1 - completedStars
        // floored at 0, plus the gold paid for every win. With completedStars at 2, Easy and
        // Normal show none, Hard one and Insane two.
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].FindChild("RewardLabel").GetComponent<UILabel>().text = string.Format(
                Localization.Get("LevelReward"),
                Utils.Multiply("[star]", System.Math.Max(0, i + 1 - completedStars)),
                currentPlayer.GetWinGoldEveryWin(levels[i], currentLevel));
        }

        // One-time gold and experience rewards appear only while the level is not completed. Once
        // it is, the one-time buttons and label are hidden, overriding the label being shown
        // above.
        if (!currentPlayer.IsLevelCompleted(currentLevel)) {
            for (int i = 0; i < buttons.Length; i++) {
                buttons[i].FindChild("OneTimeButton").FindChild("RewardLabel").GetComponent<UILabel>().text =
                    "+" + currentPlayer.GetLeftWinGoldOnce(levels[i], currentLevel) + " [gold]" +
                    Utils.GetUnits(currentPlayer.GetLeftWinExpOnce(levels[i], currentLevel), "Xp", "\n+{0} [ffbb00]{1}[-]");
            }
        } else {
            foreach (UnityEngine.Transform button in buttons) {
                NGUITools.SetActive(button.FindChild("OneTimeButton").gameObject, false);
            }
            NGUITools.SetActive(oneTimeLabel.gameObject, false);
        }

        // level is copied inside the loop so each handler keeps its own difficulty. Capturing i
        // would leave every handler with the final value 4 at click time.
        for (int i = 0; i < buttons.Length; i++) {
            DifficultyLevel level = levels[i];
            UIEventListener.Get(buttons[i].gameObject).onClick = clicked => LoadLevel(level);
        }
    }
}
