using UnityEngine;

/// <summary>
/// Picks a skirmish map: a button per skirmish scene starts a game against the computer.
/// </summary>
public class SkirmishPopup : IngamePopup
{
	protected override void ManualAwake()
	{
		SetLabel("Header", Localization.Get("Skirmish"));
		int row = 0;
		foreach (string scene in MultiplayerSetup.ScenesSets[MultiplayerKind.Skirmish])
		{
			string sceneName = scene;
			GameObject button = SetButton(sceneName, Localization.Get(sceneName), () => {
				Close();
				MainMenu.StartSkirmish(SkirmishSetup.HumanRace, SkirmishSetup.AIRace, SkirmishSetup.DefaultDifficultyLevel, sceneName, Localization.Get("Human"));
			});
			button.transform.localPosition = new Vector3(0, 100 - 50 * row, 0);
			row++;
		}
	}
}
