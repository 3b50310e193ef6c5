using UnityEngine;

/// <summary>
/// The scene's interface roots and shared prefabs, found by GuiBase. Panels the scene leaves
/// unset are created under the 2D root, so every scene gets the panels GuiBase hands out.
/// </summary>
public class GuiBasePrefabs : MonoBehaviour
{
	public UIRoot uiRoot2D;
	public UIRoot uiRoot3D;
	public GameObject PanelCenter;
	public GameObject PanelCenterNoResize;
	public GameObject PanelCenter3D;
	public GameObject PopupPanel;
	public GameObject PopupPanelNoResize;
	public PreloadScreen preloadScreen;
	public TextAnimation floatingTextPrefab;
	public TextAnimation floatingTextPurplePrefab;
	public TextAnimation floatingTextRedPrefab;

	private int screenshotNumber;

	private void Awake()
	{
		ManualAwake();
		// A popup still holding the popup queue went with the last scene, so the queue goes on here.
		GuiBase.RunPopupQueue();
	}

	/// <summary>
	/// Safe to call again: it only fills what is still missing. The GUI camera is the one under
	/// the 2D root, else the main camera.
	/// </summary>
	public void ManualAwake()
	{
		if (uiRoot2D == null)
			uiRoot2D = (UIRoot)FindObjectOfType(typeof(UIRoot));
		if (uiRoot2D == null)
			uiRoot2D = new GameObject("UIRoot").AddComponent<UIRoot>();
		if (uiRoot3D == null)
			uiRoot3D = uiRoot2D;
		PanelCenter = Panel(PanelCenter, uiRoot2D, "PanelCenter");
		PanelCenterNoResize = Panel(PanelCenterNoResize, uiRoot2D, "PanelCenterNoResize");
		PanelCenter3D = Panel(PanelCenter3D, uiRoot3D, "PanelCenter3D");
		PopupPanel = Panel(PopupPanel, uiRoot2D, "PopupPanel");
		PopupPanelNoResize = Panel(PopupPanelNoResize, uiRoot2D, "PopupPanelNoResize");

		Camera camera = uiRoot2D.GetComponentInChildren<Camera>();
		if (camera == null)
			camera = Camera.main;
		if (camera != null)
			GuiBase.GuiCamera = camera;
	}

	private static GameObject Panel(GameObject panel, UIRoot root, string name)
	{
		return panel != null ? panel : GuiWidgets.Child<UIPanel>(root.transform, name).gameObject;
	}

	/// <summary>
	/// Called every frame by the menu scenes; a changed screen size resizes the interface.
	/// </summary>
	public void ManualUpdate()
	{
		if (Screen.width != (int)GuiBase.screenWidth || Screen.height != (int)GuiBase.screenHeight)
			GuiBase.ResizeScreen();
	}

	/// <summary>
	/// Relocalizes every UILocalize in the scene and tells the language listeners.
	/// </summary>
	public void UpdateLanguage()
	{
		foreach (UILocalize localize in FindObjectsOfType(typeof(UILocalize)))
			localize.Localize();
		if (GuiBase.onLanguageChange != null)
			GuiBase.onLanguageChange();
	}

	public void TakeScreenshot()
	{
		screenshotNumber++;
		string file = System.IO.Path.Combine(Application.persistentDataPath, "screenshot" + screenshotNumber + ".png");
		Application.CaptureScreenshot(file);
		Debug.Log("Screenshot " + file);
	}
}
