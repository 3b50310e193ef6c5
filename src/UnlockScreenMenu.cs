using UnityEngine;

/// <summary>
/// Settings menu of the upgrade screen: fullscreen and sound switches, a way back to the main
/// menu, and Close.
/// </summary>
public class UnlockScreenMenu : MonoBehaviour
{
	public void StartAnimation()
	{
		NGUITools.SetActive(gameObject, true);
		if (GlobalSetup.allowFullScreen)
			GuiWidgets.Button(transform, "Fullscreen", Localization.Get("Fullscreen"), () => {
				Utils.ToggleFullscreen();
				SyncFullScreen();
			});
		GuiWidgets.Button(transform, "Sound", Localization.Get(UIUtils.IsSoundMuted() ? "SoundOn" : "SoundOff"), () => {
			UIUtils.ToggleSound();
			StartAnimation();
		});
		GuiWidgets.Button(transform, "MainMenu", Localization.Get("MainMenu"), Session.LoadMenu);
		GuiWidgets.Button(transform, "Close", Localization.Get("Close"), () => NGUITools.SetActive(gameObject, false));
		SyncFullScreen();
		TweenScale.Begin(gameObject, 0.2f, Vector3.one).from = Vector3.one * 0.5f;
	}

	public void SyncFullScreen()
	{
		Transform button = transform.FindChild("Fullscreen");
		if (button != null)
			GuiWidgets.Label(button, "Label", Localization.Get(Utils.IsFullscreen() ? "Windowed" : "Fullscreen"));
	}
}
