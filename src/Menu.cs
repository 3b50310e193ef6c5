using System;
using UnityEngine;

/// <summary>
/// Frame of the IMGUI menus: a centred area with the caption and a close button. Begin and End
/// go around the menu's GUILayout calls in OnGUI.
/// </summary>
public static class Menu
{
	private const float LineHeight = 30;

	/// <summary>
	/// lines sizes the area's height, offsetY moves it down from the centre, and onBack runs when
	/// the close button is pressed.
	/// </summary>
	public static void Begin(string caption, int lines, int width, int offsetY, Action onBack)
	{
		float height = (lines + 1) * LineHeight;
		GUILayout.BeginArea(new Rect((Screen.width - width) / 2f, (Screen.height - height) / 2f + offsetY, width, height));
		GUILayout.BeginHorizontal();
		GUILayout.Label(Localization.Get(caption));
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("X"))
		{
			onBack();
		}
		GUILayout.EndHorizontal();
	}

	public static void End()
	{
		GUILayout.EndArea();
	}
}
