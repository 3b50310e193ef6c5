using UnityEngine;

/// <summary>
/// Sets up a game against the computer: the player's and the computer's race (the main menu's
/// race list, whose first entry stands for a random race; the computer's choice is kept in its
/// pref), the difficulty (a DifficultyLevelSelector on the skirmish pref) and a button per
/// skirmish scene that starts the game.
/// </summary>
public class SkirmishPopup : IngamePopup
{
	int playerRace;
	DifficultyLevelSelector difficulty;

	protected override void ManualAwake()
	{
		SetLabel("Header", Localization.Get("Skirmish"));
		MainMenu menu = MainMenu.GetInstance();
		playerRace = Mathf.Max(0, menu.AllowedRaces.IndexOf(SkirmishSetup.HumanRace));
		RaceButtons(menu);
		difficulty = DifficultySelector();
		int row = 0;
		foreach (string scene in MultiplayerSetup.ScenesSets[MultiplayerKind.Skirmish])
		{
			string sceneName = scene;
			GameObject button = SetButton(sceneName, Localization.Get(sceneName), () => {
				Close();
				MainMenu.StartSkirmish(menu.AllowedRaces[playerRace], menu.AllowedRaces[menu.selectedComputerRace], difficulty.GetDifficulty(), sceneName, Localization.Get("Human"));
			});
			button.transform.localPosition = new Vector3(0, 100 - 50 * row, 0);
			row++;
		}
	}

	/// <summary>Each race button steps to the next race of the list.</summary>
	void RaceButtons(MainMenu menu)
	{
		SetButton("PlayerRace", menu.AllowedRacesString[playerRace], () => {
			playerRace = (playerRace + 1) % menu.AllowedRaces.Count;
			RaceButtons(menu);
		}).transform.localPosition = new Vector3(-300, 100, 0);
		SetButton("ComputerRace", menu.AllowedRacesString[menu.selectedComputerRace], () => {
			menu.selectedComputerRace.SetValue((menu.selectedComputerRace + 1) % menu.AllowedRaces.Count);
			RaceButtons(menu);
		}).transform.localPosition = new Vector3(300, 100, 0);
	}

	DifficultyLevelSelector DifficultySelector()
	{
		GameObject go = new GameObject("Difficulty");
		go.SetActive(false);
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3(300, 0, 0);
		DifficultyLevelSelector selector = go.AddComponent<DifficultyLevelSelector>();
		selector.list = GuiWidgets.Child<UIPopupList>(go.transform, "DifficultyList");
		selector.prevButton = GuiWidgets.Button(go.transform, "PrevDifficulty", "<", null).GetComponent<UIButton>();
		selector.nextButton = GuiWidgets.Button(go.transform, "NextDifficulty", ">", null).GetComponent<UIButton>();
		selector.DifficultyName = GuiWidgets.Child<UILabel>(go.transform, "DifficultyName");
		go.SetActive(true);
		selector.SetPrefsKey("SelectedDifficulty");
		return selector;
	}
}
