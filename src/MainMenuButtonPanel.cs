using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu's NGUI panel. MainMenu adds its screen's buttons here; each is named after its
/// caption once MainMenu has localized it, so it can be clicked by name. The panel also keeps its
/// own buttons to the screens no menu state links to: Options, Skirmish, Leagues, and Login or Logout
/// (named LoginButton/LogoutButton, apart from the menus' own Login and Logout buttons).
/// A Loading label shows until the first button arrives.
/// </summary>
public class MainMenuButtonPanel : MonoBehaviour
{
	internal MainMenu mainMenu;

	private readonly List<GameObject> menuButtons = new List<GameObject>();

	private void Awake()
	{
		GuiWidgets.Label(transform, "Loading", Localization.Get("Loading"));
		PlaceCorner(GuiWidgets.Button(transform, "Options", Localization.Get("Options"), () => mainMenu.SetState(MainMenu.MainMenuState.Options)), 0);
		PlaceCorner(GuiWidgets.Button(transform, "Skirmish", Localization.Get("Skirmish"), GuiBase.ShowSkirmishPopup), 1);
		PlaceCorner(GuiWidgets.Button(transform, "Leagues", Localization.Get("Leagues"), GuiBase.ShowLeaguesPopup), 3);
	}

	/// <summary>
	/// Menu buttons take the text MainMenu localized into their label as their name.
	/// </summary>
	private void Update()
	{
		menuButtons.RemoveAll(button => button == null);
		foreach (GameObject button in menuButtons)
		{
			UILabel label = button.GetComponentInChildren<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
				button.name = label.text;
		}
	}

	public Transform AddButton()
	{
		return CreateButton(new Vector3(300, 40, 1));
	}

	public Transform AddBigButton()
	{
		return CreateButton(new Vector3(400, 60, 1));
	}

	private Transform CreateButton(Vector3 size)
	{
		GameObject button = NGUITools.AddChild<UIButton>(gameObject).gameObject;
		menuButtons.Add(button);
		button.AddComponent<BoxCollider>().size = size;
		GuiWidgets.Child<UISprite>(button.transform, "Background").spriteName = "menu-button";
		GuiWidgets.Child<UILabel>(button.transform, "Label");
		return button.transform;
	}

	public void HideLoading()
	{
		GuiWidgets.Show(transform, "Loading", false);
	}

	/// <summary>
	/// Offers Logout to a player with stored credentials and Login to anyone else.
	/// </summary>
	public void SyncLoginButtons()
	{
		bool loggedIn = Session.IntegrationServiceExists() && Session.IntegrationService.HasCredintials();
		GuiWidgets.Show(transform, loggedIn ? "LoginButton" : "LogoutButton", false);
		GameObject button = loggedIn
			? GuiWidgets.Button(transform, "LogoutButton", Localization.Get("Logout"), () => {
				mainMenu.Logout();
				SyncLoginButtons();
			})
			: GuiWidgets.Button(transform, "LoginButton", Localization.Get("Login"), () => mainMenu.SetState(MainMenu.MainMenuState.Login));
		NGUITools.SetActive(button, Session.IntegrationServiceExists());
		PlaceCorner(button, 2);
	}

	private static void PlaceCorner(GameObject button, int row)
	{
		button.transform.localPosition = new Vector3(-500, -200 - 50 * row, -2);
	}
}
