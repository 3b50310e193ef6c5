/*
 * Settings popup shown during play, with music and sound volume sliders, a quality slider and
 * label, toggles for auto-detect, fullscreen and shortcuts, and quit and restart actions.
 * ManualStart builds three lookup tables from the allowed quality levels, then SyncValues copies
 * the current settings into the widgets, and it does so again after the opening animation. Moving
 * the quality slider only records selectedQualityLevel and updates the label. The level is applied
 * through onClose when the popup closes. Both quit paths ask for confirmation first, then either
 * finish the level or load the main menu.
 */
using UnityEngine;

public class IngameMenu : IngamePopup
{
	public UIToggle ShortcutsCheckbox;
	public UIToggle FullscreenCheckbox;

    public UIToggle AutoDetectCheckbox;
    public UISlider volume;
    public UISlider genericVolume;
    public UISlider Quality;
    public UILabel QualityLabel;

    /// <summary>
    /// Keyed by the quality's int value, not by slider position; holds the localized name for each
    /// allowed level.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, string> qualityNames = new System.Collections.Generic.Dictionary<int, string>();
    /// <summary>
    /// Maps a slider step index (0..n-1) to a quality int, e.g. allowed levels with int values 0,
    /// 2, 3 give steps 0→0, 1→2, 2→3.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, int> qualityNamesNumbToQualityMap = new System.Collections.Generic.Dictionary<int, int>();
    /// <summary>
    /// Reverse of the step map: quality to slider step index, used to place the slider handle.
    /// </summary>
    private System.Collections.Generic.Dictionary<Quality, int> qualityNamesQualityToNumbMap = new System.Collections.Generic.Dictionary<Quality, int>();

    /// <summary>
    /// Holds a quality int, not a step index; it stays pending until the popup closes and
    /// ApplyQualityLevel runs.
    /// </summary>
    private int selectedQualityLevel;
    public void OpenControlSettings()
	{
		GuiBase.ShowKeyboardSettingsPopup();
	}
    protected override void ManualStart()
    {
        int index = 0;
        // The order of the allowed levels sets the slider step order. Add throws on a repeated
        // quality, so this loop must run only once per instance.
        foreach (Quality q in QualityDetection.GetAllowedQualityLevels())
        {
            qualityNames.Add((int)q, QualityDetection.Localize(q));
            qualityNamesNumbToQualityMap.Add(index, (int)q);
            qualityNamesQualityToNumbMap.Add(q, index);
            index++;
        }
        int numberOfQualityLevels = qualityNames.Count;

        if (Quality != null)
        {
            // One slider stop per allowed level, so every stop maps to an entry in the step table.
            Quality.numberOfSteps = numberOfQualityLevels;
        }
        selectedQualityLevel = QualityDetection.GetLevel();

        if (QualityLabel != null)
        {
            // GetLevel() is used as a key into qualityNames, so the current level must be one of
            // the allowed levels or the lookup throws.
            QualityLabel.text = string.Format(Localization.Get("QualityName"), qualityNames[QualityDetection.GetLevel()]);
        }

        // The quality change is deferred until close, so dragging the slider never reapplies
        // quality settings mid-drag.
        onClose = ApplyQualityLevel;
        persistent = true;
        transform.localPosition = new Vector3(0, 0, -40);
        NGUITools.SetActive(FullscreenCheckbox.gameObject, GlobalSetup.allowFullScreen);
        SyncValues();
		NGUITools.SetActive(ShortcutsCheckbox.gameObject, GlobalSetup.allowShortCuts);

    }
    protected override void AfterStartAnimation()
    {
		SyncValues();
    }
	
	private void SyncValues()
	{
		SetAutoddetectQualityValue();
		SetQualityValue();
		volume.value = UIUtils.GetMusicVolume();
		genericVolume.value = UIUtils.GetSoundsVolume();
		ShortcutsCheckbox.value = GuiBase.ShowShortcuts;
		SyncFullScreen();
	}
    public void QuitGame()
    {
        // In a running game, confirming ends the level as a loss and loads MainMenu when that
        // finishes. With no game logic it falls back to QuitToMainMenu, which saves progress
        // first.
        if (The.gameLogic != null)
        {
            GuiBase.ConfirmPopup(Localization.Get("AreYouSureExitMainMenuDescr"), Localization.Get("AreYouSureExitButton"), () =>
            {
                Close();
                // The callback runs only after the player confirms, so gameLogic is checked again
                // at that moment.
                if (The.gameLogic != null)
                {
                    The.gameLogic.OnQuit();
                    Session.FinishLevel(FinishState.Lose, true, () => Session.LoadScene("MainMenu"));
                }
                else
                {
                    Debug.LogWarning("Quit game, while gamelogic = null");
                }
            });
        }
        else
        {
            QuitToMainMenu();
        }
    }

    public void QuitToMainMenu()
    {
        GuiBase.ConfirmPopup(Localization.Get("AreYouSureExitMainMenuDescr"), Localization.Get("AreYouSureExitButton"), () =>
        {
            Session.SaveProgressToServerIfNeeded();
            Session.LoadScene("MainMenu");
        });
    }

    /// <summary>
    /// Runs with no confirmation and reads The.gameLogic without a null check, so it is only valid
    /// while a game is running.
    /// </summary>
    public void RestartGame()
    {
        Close();
        The.gameLogic.OnQuit();
        Session.FinishLevel(FinishState.Lose, false, null);
    }

	public void ToggleShortcuts ()
	{
		GuiBase.ShowShortcuts = UIToggle.current.value;
	}

    public void OnVolumeChange()
    {
        var progress = UIProgressBar.current.value;
        UIUtils.SetMusicVolume(progress);
    }

    public void OnGenericVolumeChange()
    {
        var progress = UIProgressBar.current.value;
        UIUtils.SetSoundsVolume(progress);

    }

    public void ToggleAutoDetect()
    {
        QualityDetection.SetAutotuneQuality(UIToggle.current.value);

    }

    /// <summary>
    /// Expects a value in 0..1. With 3 levels and value 0.6: 2*0.6=1.2, which rounds to step 1, and
    /// the result is the quality int stored for step 1.
    /// </summary>
    private int ConvertSliderValueToQualityInt(float value)
    {
        int numberOfQualityperLevels = qualityNames.Count - 1;
        int quality = Mathf.RoundToInt(numberOfQualityperLevels * value);
        return qualityNamesNumbToQualityMap[quality];
    }

    /// <summary>
    /// Inverse of the slider conversion: step index divided by (count-1), e.g. step 2 of 3 levels
    /// gives 2/2 = 1.0.
    /// </summary>
    private float ConvertQualityIntoToSliderValue(Quality value)
    {
        int numberOfQualityperLevels = qualityNames.Count - 1;
        int valueNumb = qualityNamesQualityToNumbMap[value];
        return valueNumb * 1.0f / numberOfQualityperLevels;

    }

    /// <summary>
    /// Only records the choice and relabels; nothing is applied until the popup closes.
    /// </summary>
    public void OnQualityChange()
    {
        selectedQualityLevel = ConvertSliderValueToQualityInt(UIProgressBar.current.value);
        UpdateQualityLevelName();
    }

    private void ApplyQualityLevel()
    {
        // Skips SetQuality when the selection equals the current level, so closing without a
        // change has no cost.
        if (QualityDetection.GetLevel() != selectedQualityLevel)
        {
            QualityDetection.SetQuality(selectedQualityLevel, false, true);
        }
    }

    private void UpdateQualityLevelName()
    {
        if (QualityLabel != null)
        {
            // selectedQualityLevel is a quality int, which is exactly the key type of
            // qualityNames.
            string qualityLevelName = qualityNames[selectedQualityLevel];
            QualityLabel.text = qualityLevelName;
        }
    }
    private void SetQualityValue()
    {
        if (Quality != null)
        {
            // GetQualityLevel() must return an allowed level, or the reverse-map lookup throws.
            Quality.value = ConvertQualityIntoToSliderValue(QualityDetection.GetQualityLevel());
        }
    }
    private void SetAutoddetectQualityValue()
    {
        bool isAutodetectEnabled = QualityDetection.IsAutotuneQuality();
        if (AutoDetectCheckbox != null)
        {
            AutoDetectCheckbox.value = isAutodetectEnabled;
        }
    }
	public void ToggoleFullscreen ()
	{
		Utils.SetFullscreen(UIToggle.current.value);
	}
	
	public void SyncFullScreen ()
	{
		FullscreenCheckbox.value = Utils.IsFullscreen();
	}
}
