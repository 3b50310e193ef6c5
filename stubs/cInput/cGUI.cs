// Stand-in for cGUI (the cInput asset's key-remapping window, not available here): while shown, an IMGUI
// window lists each action with its keys; clicking an action's button waits for the next key pressed
// (Escape cancels) and binds it as the action's primary key; "Done" closes the window.
using System;
using UnityEngine;

public static class cGUI
{
	public static GUISkin cSkin;
	public static bool showingInputGUI;

	static string waiting;
	static GameObject window;

	public static void ToggleGUI()
	{
		showingInputGUI = !showingInputGUI;
		waiting = null;
		if (showingInputGUI && window == null)
		{
			window = new GameObject("cGUI", typeof(Window));
			UnityEngine.Object.DontDestroyOnLoad(window);
		}
	}

	class Window : MonoBehaviour
	{
		void Update()
		{
			if (!showingInputGUI || waiting == null) return;
			foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
			{
				if (key == KeyCode.None || key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 || !Input.GetKeyDown(key)) continue;
				if (key != KeyCode.Escape) cInput.ChangeKey(waiting, key);
				waiting = null;
				return;
			}
		}

		void OnGUI()
		{
			if (!showingInputGUI) return;
			GUILayout.Label(waiting == null ? "Key bindings" : "Press a key for " + waiting);
			foreach (string action in cInput.Actions)
				if (GUILayout.Button(action + ": " + cInput.GetText(action)))
					waiting = action;
			if (GUILayout.Button("Done"))
				ToggleGUI();
		}
	}
}
