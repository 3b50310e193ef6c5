using System;
using UnityEngine;

/// <summary>
/// Corner controls of the menus: the language flag (a CustomLanguageButton, which cycles or opens
/// the picker), and in the main menu also the fullscreen and sound toggles.
/// </summary>
public class LanguageSelectorSmall : MonoBehaviour
{
	public CustomLanguageButton languageButton;

	/// <summary>
	/// The action runs after each language change, once the flag shows the new language.
	/// </summary>
	public void SetLanguageAction(Action action)
	{
		languageButton.action = action;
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
