/// <summary>
/// A newer difficulty picker with one shared play button. SetLevel stores the level, and Init fills
/// the level labels, lights a star and check per completed difficulty, preselects a difficulty and
/// wires the buttons. Difficulty buttons only change the selection through SetDifficulty, which
/// updates every button and the reward labels. The play button loads at whatever is selected when
/// it is clicked.
/// </summary>
public class DifficultySelectorPopupNew : IngamePopup {
    internal LevelConfig currentLevel;
    internal SessionPlayer localPlayer;
    public UIButton playButton;
    public DifficultySelectorButton easyButton;
    public DifficultySelectorButton normalButton;
    public DifficultySelectorButton hardButton;
    public DifficultySelectorButton madButton;
    public UILabel levelIndexLabel;
    public UILabel levelNameLabel;
    public UILabel levelDescrLabel;
    public UISprite levelTexture;
    public UnityEngine.GameObject oneTimeButton;
    public UILabel rewardLabel;
    public UILabel oneTimeRewardLabel;
    public UISprite star1;
    public UISprite star2;
    public UISprite star3;
    public UISprite star4;
    /// <summary>
    /// The highest completed difficulty as a count from 1 to 4, or 0 if none. Init sets it, and the
    /// stars-to-gain figure uses it.
    /// </summary>
    private int gotStars;
    private DifficultyLevel selectedDifficulty = DifficultyLevel.Normal;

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
        Init();
    }

    private void Init() {
        const string StarSprite = "difficulty-pick-star";
        const string DisabledStarSprite = "difficulty-pick-star-disabled";
        string levelName = currentLevel.Name;

        // Endless levels keep the preview sprite unchanged; only normal levels set it from the
        // level name.
        if (currentLevel.EndlessIndex > 0) {
            levelIndexLabel.text = string.Format(Localization.Get("EndlessLevelSubIndex"), currentLevel.EndlessIndex);
            levelNameLabel.text = string.Format(Localization.Get("EndlessLevelIndex"), currentPlayer.GetNextEndlessLevel());
            if (levelDescrLabel != null) {
                Utils.Localize(levelDescrLabel, "EndlessDescription");
            }
        } else {
            levelIndexLabel.text = string.Format(Localization.Get("LevelSubIndex"), currentLevel.Index);
            Utils.Localize(levelNameLabel, levelName + "Name");
            if (levelDescrLabel != null) {
                Utils.Localize(levelDescrLabel, levelName + "Descr");
            }
            levelTexture.spriteName = levelName + "-preview";
        }

        // Reset before the checks so that reopening for another level does not carry over the
        // previous selection or star count.
        selectedDifficulty = DifficultyLevel.Normal;
        gotStars = 0;

        // The four checks run in order, and each completed one overrides the earlier ones. So
        // gotStars, the lit stars and the preselection follow the highest completed difficulty.
        // With Easy and Normal done, stars 1 and 2 are lit, gotStars is 2 and Hard is preselected.
        // With only Hard done, stars 1 to 3 are lit and Insane is preselected.
        if (!currentPlayer.IsLevelCompletedAt(levelName, DifficultyLevel.Easy)) {
            NGUITools.SetActive(easyButton.check.gameObject, false);
            star1.spriteName = DisabledStarSprite;
        } else {
            gotStars = 1;
            NGUITools.SetActive(easyButton.check.gameObject, true);
            star1.spriteName = StarSprite;
            selectedDifficulty = DifficultyLevel.Normal;
        }

        if (!currentPlayer.IsLevelCompletedAt(levelName, DifficultyLevel.Normal)) {
            NGUITools.SetActive(normalButton.check.gameObject, false);
            star2.spriteName = DisabledStarSprite;
        } else {
            gotStars = 2;
            NGUITools.SetActive(normalButton.check.gameObject, true);
            star1.spriteName = StarSprite;
            star2.spriteName = StarSprite;
            selectedDifficulty = DifficultyLevel.Hard;
        }

        if (!currentPlayer.IsLevelCompletedAt(levelName, DifficultyLevel.Hard)) {
            NGUITools.SetActive(hardButton.check.gameObject, false);
            star3.spriteName = DisabledStarSprite;
        } else {
            gotStars = 3;
            NGUITools.SetActive(hardButton.check.gameObject, true);
            star1.spriteName = StarSprite;
            star2.spriteName = StarSprite;
            star3.spriteName = StarSprite;
            selectedDifficulty = DifficultyLevel.Insane;
        }

        if (!currentPlayer.IsLevelCompletedAt(levelName, DifficultyLevel.Insane)) {
            NGUITools.SetActive(madButton.check.gameObject, false);
            star4.spriteName = DisabledStarSprite;
        } else {
            gotStars = 4;
            NGUITools.SetActive(madButton.check.gameObject, true);
            star1.spriteName = StarSprite;
            star2.spriteName = StarSprite;
            star3.spriteName = StarSprite;
            star4.spriteName = StarSprite;
            // Insane has no higher difficulty, so it stays selected once completed.
            selectedDifficulty = DifficultyLevel.Insane;
        }

        SetDifficulty(selectedDifficulty);

        // The play handler reads the selectedDifficulty field when clicked, not when assigned, so
        // it follows later SetDifficulty calls. Handlers are assigned with = so that a repeated
        // Init replaces them rather than stacking them.
        UIEventListener.Get(playButton.gameObject).onClick = clicked => LoadLevel(selectedDifficulty);
        UIEventListener.Get(easyButton.gameObject).onClick = clicked => SetDifficulty(DifficultyLevel.Easy);
        UIEventListener.Get(normalButton.gameObject).onClick = clicked => SetDifficulty(DifficultyLevel.Normal);
        UIEventListener.Get(hardButton.gameObject).onClick = clicked => SetDifficulty(DifficultyLevel.Hard);
        UIEventListener.Get(madButton.gameObject).onClick = clicked => SetDifficulty(DifficultyLevel.Insane);
    }

    //
    // Метод: Устанавливает состав всплывающего окна "Выберите сложность".
    // 
    // Параметры:
    //   newselectedDifficulty: Сложность уровня.
    //
    private void SetDifficulty(DifficultyLevel newselectedDifficulty) {
        // Each button receives the selected difficulty and sets its own look from it.
        selectedDifficulty = newselectedDifficulty;
        easyButton.SetState(selectedDifficulty);
        normalButton.SetState(selectedDifficulty);
        hardButton.SetState(selectedDifficulty);
        madButton.SetState(selectedDifficulty);

        // The stars still to gain are the difficulty's numeric value minus gotStars, floored at 0.
        rewardLabel.text = string.Format(
            Localization.Get("LevelReward"),
            Utils.Multiply("[star]", System.Math.Max(0, (int)selectedDifficulty - gotStars)),
            currentPlayer.GetWinGoldEveryWin(selectedDifficulty, currentLevel));

        // While one-time rewards remain, the reward label is shortened to 80 and moved up by 50 to
        // make room for the one-time button. Otherwise it takes the full 180 height at the origin.
        if (!currentPlayer.IsLevelCompleted(currentLevel)) {
            oneTimeRewardLabel.text = "+" + currentPlayer.GetLeftWinGoldOnce(selectedDifficulty, currentLevel) + " [gold]" +
                Utils.GetUnits(currentPlayer.GetLeftWinExpOnce(selectedDifficulty, currentLevel), "Xp", "\n+{0} [ffbb00]{1}[-]");
            rewardLabel.height = 80;
            rewardLabel.transform.localPosition = new UnityEngine.Vector2(0f, 50f);
            NGUITools.SetActive(oneTimeButton, true);
        } else {
            rewardLabel.height = 180;
            rewardLabel.transform.localPosition = new UnityEngine.Vector2(0f, 0f);
            NGUITools.SetActive(oneTimeButton, false);
        }
    }
}
