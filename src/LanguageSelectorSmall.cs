using System;
using UnityEngine;

/// <summary>
/// Corner controls of the menus: the language switch (next allowed language), and in the main
/// menu also the fullscreen and sound toggles.
/// </summary>
public class LanguageSelectorSmall : MonoBehaviour
{
	private Action onLanguageChanged;

	private void Awake()
	{
		GuiWidgets.Button(transform, "Language", LanguageConfig.CurrentLanguage.ToString(), ChangeLanguage);
	}

	public void SetLanguageAction(Action action)
	{
		onLanguageChanged = action;
	}

	public void SetMainMenu()
	{
		if (GlobalSetup.allowFullScreen)
			GuiWidgets.Button(transform, "Fullscreen", Localization.Get("Fullscreen"), () => {
				Utils.ToggleFullscreen();
				SyncFullScreen();
			});
		GuiWidgets.Button(transform, "Sound", Localization.Get("Sound"), () => {
			UIUtils.ToggleSound();
			SyncSound();
		});
		SyncFullScreen();
		SyncSound();
	}

	private void ChangeLanguage()
	{
		LanguageUtils.ChangeLanguage();
		GuiWidgets.Label(transform.FindChild("Language"), "Label", LanguageConfig.CurrentLanguage.ToString());
		if (onLanguageChanged != null)
			onLanguageChanged();
	}

	public void SyncFullScreen()
	{
		Transform button = transform.FindChild("Fullscreen");
		if (button != null)
			GuiWidgets.Label(button, "Label", Localization.Get(Utils.IsFullscreen() ? "Windowed" : "Fullscreen"));
	}

	private void SyncSound()
	{
		GuiWidgets.Label(transform.FindChild("Sound"), "Label", Localization.Get(UIUtils.IsSoundMuted() ? "SoundOn" : "SoundOff"));
	}
}
