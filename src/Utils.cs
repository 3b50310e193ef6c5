using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Utils
{
	/// <summary>
	/// A key press this frame. A modifier asked for must be held; one not asked for may be held
	/// too, so a shifted press also counts as the plain one.
	/// </summary>
	public static bool GetKeyDown(KeyCode key, bool shift = false, bool ctrl = false, bool alt = false)
	{
		return Input.GetKeyDown(key)
			&& (!shift || Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			&& (!ctrl || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
			&& (!alt || Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt));
	}

	/// <summary>
	/// Escape on a keyboard, the back button on a phone.
	/// </summary>
	public static bool BackButtonWasPressed()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}

	public static bool IsFullscreen()
	{
		return Screen.fullScreen;
	}

	private static int windowWidth, windowHeight;

	/// <summary>
	/// Fullscreen takes the display's resolution; windowed goes back to the window size that
	/// fullscreen was entered from. The ScreenManager then rescales the interface.
	/// </summary>
	public static void SetFullscreen(bool fullscreen)
	{
		if (fullscreen == Screen.fullScreen)
			return;
		if (fullscreen)
		{
			windowWidth = Screen.width;
			windowHeight = Screen.height;
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
		}
		else
			Screen.SetResolution(windowWidth, windowHeight, false);
	}

	public static void ToggleFullscreen()
	{
		SetFullscreen(!IsFullscreen());
	}

	public static void Localize(UILabel label, string key)
	{
		label.text = Localization.Get(key);
	}

	public static string LocalizeFormat(string key, string arg)
	{
		return string.Format(Localization.Get(key), arg);
	}

	/// <summary>
	/// The text repeated count times, e.g. ("*", 3) gives "***".
	/// </summary>
	public static string Multiply(string text, int count)
	{
		var result = new StringBuilder();
		for (int i = 0; i < count; i++)
		{
			result.Append(text);
		}
		return result.ToString();
	}

	/// <summary>
	/// An amount with its localized unit through the format ({0} amount, {1} unit); nothing for an
	/// amount of 0 or less.
	/// </summary>
	public static string GetUnits(int amount, string unitKey, string format)
	{
		return amount > 0 ? string.Format(format, amount, Localization.Get(unitKey)) : string.Empty;
	}

	/// <summary>
	/// A change with its sign and at most two decimals, e.g. "+5", "-0.25".
	/// </summary>
	public static string NormSigned(float value)
	{
		return (value > 0 ? "+" : string.Empty) + value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Rounds a 0..1 fill to tenths, so bars change less often at low quality.
	/// </summary>
	public static float RoundForUI(float value)
	{
		return Mathf.Round(value * 10) / 10;
	}

	/// <summary>
	/// A pixel position as a share of the screen (0..1), as Camera.rect is given.
	/// </summary>
	public static Vector2 PixelToScreen(Vector2 pixel)
	{
		return new Vector2(pixel.x / Screen.width, pixel.y / Screen.height);
	}

	/// <summary>
	/// Runs the action after the given milliseconds of real time, unless the scene changes first.
	/// </summary>
	public static void SetTimeout(Action action, int milliseconds)
	{
		if (timeouts == null)
		{
			timeouts = new GameObject("Timeouts").AddComponent<TimeoutRunner>();
		}
		timeouts.StartCoroutine(RunLater(action, milliseconds / 1000f));
	}

	private static TimeoutRunner timeouts;

	private static IEnumerator RunLater(Action action, float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
		action();
	}

	private class TimeoutRunner : MonoBehaviour
	{
	}

	public static StringBuilder AppendFormatLine(this StringBuilder builder, string format, params object[] args)
	{
		return builder.AppendFormat(format, args).AppendLine();
	}
}
