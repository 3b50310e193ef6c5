// The host's scene table, the story's parts: the campaign's final screen, the start screen's art in the
// main menu, and the letterbox bars and dialog clouds a level's cinematics use. Art is blank.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>No script of the game's runs here: the scene only shows the campaign's ending picture.</summary>
	static void FinalScreen()
	{
		Interface();
		new GameObject("FinalScreen").AddComponent<UITexture>();
	}

	/// <summary>
	/// The main menu's scrolling space background, and its logo: a texture that follows the language.
	/// </summary>
	static GameObject StartScreen()
	{
		new GameObject("StartBackgroundLoader").AddComponent<StartBackgroundLoader>().space = Prefab<StartBackground>();
		var logo = EngineHost.CreatePrefab("StartLogo");
		logo.AddComponent<UITexture>().mainTexture = new Texture2D(512, 256);
		logo.AddComponent<TextureByLanguageLoader>().textureByLanguage = logo.AddComponent<TextureByLanguage>();
		return logo;
	}

	/// <summary>
	/// A level's cinematic strip: the lower letterbox bar, the skip button and the panel that holds the
	/// dialog clouds.
	/// </summary>
	static Cinematic Cinematic()
	{
		var cinematic = Wire(new GameObject("Cinematic").AddComponent<Cinematic>());
		cinematic.dialogCloudCinematicPrefab = Prefab<DialogCloudCinematic>();
		// Only the strip's holder is up while no cinematic plays; AddCinematicLines shows the rest.
		cinematic.cinematicSkipButton.gameObject.SetActive(false);
		cinematic.cinematicLineDownPanel.SetActive(false);
		return cinematic;
	}
}
