using System;
using UnityEngine;

/// <summary>
/// Lives on a scene's root object and keeps the interface fitted to the screen: it rescales the
/// resizable panels when the window size or fullscreen mode changes, then tells the scene.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public Action onScreenSizeChanged;

	private int width;
	private int height;

	private void Awake()
	{
		GuiBase.screenManager = this;
	}

	private void OnDestroy()
	{
		if (GuiBase.screenManager == this)
			GuiBase.screenManager = null;
	}

	private void Update()
	{
		if (Screen.width != width || Screen.height != height)
			ResizeScreen();
	}

	/// <summary>
	/// The resizable panels take the scale GuiBase computes against 1280x720; the NoResize panels
	/// keep theirs.
	/// </summary>
	public void ResizeScreen()
	{
		width = Screen.width;
		height = Screen.height;
		GuiBase.UpdateResizeKoef();
		GuiBasePrefabs prefabs = GuiBase.GuiPrefabs;
		if (prefabs != null)
		{
			Vector3 scale = new Vector3(GuiBase.resizeKoef, GuiBase.resizeKoef, 1);
			prefabs.PanelCenter.transform.localScale = scale;
			prefabs.PopupPanel.transform.localScale = scale;
		}
		UIOptimizedAnchor.OnResize();
		if (onScreenSizeChanged != null)
			onScreenSizeChanged();
	}
}
