// Stand-in for cGUI (the cInput asset's key-remapping window, not available here): only whether the
// window is shown and its skin.
using UnityEngine;

public static class cGUI
{
	public static GUISkin cSkin;
	public static bool showingInputGUI;

	public static void ToggleGUI()
	{
		showingInputGUI = !showingInputGUI;
	}
}
