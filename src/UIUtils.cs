using UnityEngine;

/// <summary>
/// Sound settings (kept in PlayerPrefs) and helpers for NGUI widgets.
/// </summary>
public static class UIUtils
{
	public static float GetMusicVolume()
	{
		return PlayerPrefs.GetFloat("MusicVolume", 1);
	}

	public static void SetMusicVolume(float volume)
	{
		PlayerPrefs.SetFloat("MusicVolume", volume);
		PlayerPrefs.Save();
		Music.SetVolume(volume);
	}

	public static float GetSoundsVolume()
	{
		return PlayerPrefs.GetFloat("SoundsVolume", 1);
	}

	public static void SetSoundsVolume(float volume)
	{
		PlayerPrefs.SetFloat("SoundsVolume", volume);
		PlayerPrefs.Save();
		ApplySoundSettings();
	}

	public static bool IsSoundMuted()
	{
		return PlayerPrefs.GetInt("SoundMuted", 0) != 0;
	}

	public static void ToggleSound()
	{
		PlayerPrefs.SetInt("SoundMuted", IsSoundMuted() ? 0 : 1);
		PlayerPrefs.Save();
		ApplySoundSettings();
	}

	/// <summary>
	/// The listener's volume is the sounds volume, or 0 when muted (which silences music too).
	/// </summary>
	internal static void ApplySoundSettings()
	{
		AudioListener.volume = IsSoundMuted() ? 0 : GetSoundsVolume();
	}

	/// <summary>
	/// Puts the localized text on the label under a button.
	/// </summary>
	public static void Localize(Transform button, string key)
	{
		UILabel label = button.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = Localization.Get(key);
		}
	}

	/// <summary>
	/// Enables or greys out the buttons under the object; an object without buttons has its
	/// collider switched instead.
	/// </summary>
	public static void SetEnabled(Transform target, bool enabled)
	{
		UIButton[] buttons = target.GetComponentsInChildren<UIButton>(true);
		foreach (UIButton button in buttons)
		{
			button.isEnabled = enabled;
		}
		Collider collider = target.GetComponent<Collider>();
		if (buttons.Length == 0 && collider != null)
		{
			collider.enabled = enabled;
		}
	}
}
