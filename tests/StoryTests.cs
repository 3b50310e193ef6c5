using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A level's comix as its scene script would play it: each page, then its balloon, then the end.</summary>
public class PagesComix : Comix
{
	protected override void StartLevelComix()
	{
		StartCoroutine(Play());
	}

	IEnumerator Play()
	{
		for (int i = 0; i < comixPages.Count; i++)
		{
			yield return StartCoroutine(ShowPage(i));
			yield return StartCoroutine(ShowBubble(i));
		}
		Finish();
	}
}

public class StoryTests
{
	/// <summary>A comix scene's objects: the runner with its Next and Skip buttons, and a two-page comix.</summary>
	static void ComixScene()
	{
		new GameObject("GuiBasePrefabs").AddComponent<GuiBasePrefabs>();
		var comix = EngineHost.CreatePrefab("Comix").AddComponent<PagesComix>();
		comix.comixFrames = new UIWidget[0];
		comix.comixFramesPanels = new List<UIPanel>();
		comix.comixPages = new List<GameObject>();
		comix.dialogBaloons = new List<GameObject>();
		for (int i = 0; i < 2; i++)
		{
			var page = new GameObject("Page" + i, typeof(UIPanel));
			page.transform.parent = comix.transform;
			var balloon = new GameObject("Baloon" + i, typeof(UIPanel));
			balloon.transform.parent = page.transform;
			var text = new GameObject("Label", typeof(UILabel));
			text.transform.parent = balloon.transform;
			text.GetComponent<UILabel>().text = "Page " + i + " says hello";
			text.AddComponent<TypewriterEffect>();
			comix.comixPages.Add(page);
			comix.dialogBaloons.Add(balloon);
		}
		var runner = new GameObject("ComixRunner", typeof(ScreenManager));
		runner.SetActive(false);
		var script = runner.AddComponent<ComixRunner>();
		script.comixPrefab = comix;
		script.NextButton = new GameObject("NextButton", typeof(BoxCollider));
		script.SkipButton = new GameObject("SkipButton", typeof(BoxCollider));
		runner.SetActive(true);
	}

	[Fact]
	public void J1_AComixGoesPageByPageWithNextAndThenLoadsTheLevelAsSkipDoes()
	{
		Host.Start();
		Host.Run("wait 1");
		Session.GameType = GameType.Campaign;
		Session.sessionPlayer = SessionPlayer.CreateDefaultSave(Campaign.HumanCampaign);
		Session.CurrentLevel = World.Level("level01");
		// The comix scene is this test's own; the next start sets the host's scene table back.
		EngineHost.SceneExists = name => name == "level01comix" || Scenes.Exists(name);
		EngineHost.BuildScene = name => { if (name == "level01comix") ComixScene(); else Scenes.Build(name); };
		Session.LoadScene("level01comix");
		Host.Run("wait 0.2");
		var comix = UnityEngine.Object.FindObjectOfType<PagesComix>();
		Assert.Equal(0, comix.activePage);
		var text = comix.dialogBaloons[0].GetComponentInChildren<UILabel>();
		Assert.NotEqual("Page 0 says hello", text.text);
		// The first tap ends the typing, the next one the slide and the wait: page 1 comes long before its 4.6 s.
		Host.Run("click NextButton");
		Assert.Equal("Page 0 says hello", text.text);
		Host.Run("click NextButton");
		Assert.Equal(1, comix.activePage);
		// A tap on the last page ends the comix, without its balloon.
		Host.Run("click NextButton", "wait 1");
		Assert.Equal("level01", Application.loadedLevelName);
		Assert.Contains("Loading level01 with hints", Host.Log.ToString());

		// The last balloon's taps finish the comix while its script finishes it too: the level still loads.
		Session.LoadScene("level01comix");
		Host.Run("wait 7");
		comix = UnityEngine.Object.FindObjectOfType<PagesComix>();
		Assert.Equal(1, comix.activePage);
		Host.Run("click NextButton", "click NextButton", "wait 1");
		Assert.Equal("level01", Application.loadedLevelName);

		Session.LoadScene("level01comix");
		Host.Run("wait 0.5");
		Assert.Equal("level01comix", Application.loadedLevelName);
		Host.Run("click SkipButton", "wait 0.5");
		Assert.Equal("level01", Application.loadedLevelName);
	}

	[Fact]
	public void J2_ACinematicShowsItsDialogCloudAndTheSkipButtonFastForwardsIt()
	{
		Host.Play("level06");
		var cinematic = The.gameLogic.gui.cinematic;
		Assert.False(Host.Shown("cinematicSkipButton"));
		The.ui.SetCinematicMode(true);
		Assert.True(The.ui.CinematicMode);
		Assert.True(UI.InputIsBlocked());
		Assert.False(Host.Shown("WaveButton"));
		var dialogs = The.gameLogic.GetComponent<Dialogs>();
		dialogs.Say("First line");
		dialogs.Say("Second line");
		Host.Run("wait 0.5");
		var cloud = UnityEngine.Object.FindObjectOfType<DialogCloudCinematic>();
		Assert.Equal("First line", cloud.GetComponentInChildren<UILabel>().text);
		Assert.Equal(cinematic.dialogCloudPanel.transform, cloud.transform.parent);

		Host.Run("click cinematicSkipButton", "wait 2.5");
		Assert.Equal(10, Time.timeScale);
		Assert.False(dialogs.IsAny());
		// Cinematic calls nest: the strip goes when the last one ends.
		The.ui.SetCinematicMode(true);
		The.ui.SetCinematicMode(false);
		Assert.True(The.ui.CinematicMode);
		Assert.Equal(10, Time.timeScale);
		The.ui.SetCinematicMode(false);
		Assert.Equal(1, Time.timeScale);
		Assert.False(The.ui.CinematicMode);
		Assert.False(Host.Shown("cinematicSkipButton"));
		Assert.True(Host.Shown("WaveButton"));
	}

	[Fact]
	public void J3_ATutorialGoalShowsTheHoleFramesTheHighlightedButtonAndOtherInputWaits()
	{
		Host.Play("level01");
		Assert.Contains("Loading level01 with hints", Host.Log.ToString());
		The.ui.SetGoal("Goal {0}", 1);
		Host.Run("wait 2");
		Assert.Equal("Goal 1", BottomPanel.GetInstance().goalPanelLabel.text);

		// The map's animation steers to the wave button; the tutorial mask's hole is sized around it.
		new GameObject("Map").AddComponent<Map>().HighlightStartButtonOn();
		Assert.True(WaveButton.instance.highlight.activeInHierarchy);
		var mask = new GameObject("TutorialMask", typeof(MeshFilter), typeof(MeshCollider));
		mask.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[16] };
		mask.GetComponent<MeshCollider>().sharedMesh = new Mesh { vertices = new Vector3[16] };
		var hole = new GameObject("TutorialHole").AddComponent<TutorialHole>();
		hole.tutorialMesh = mask.GetComponent<MeshFilter>();
		hole.radius = -0.4f;
		hole.width = 3;
		hole.height = 0.2f;
		Host.Run("wait 0.1");
		Assert.Equal(new Vector3(6, 0.8f, 0), mask.GetComponent<MeshFilter>().sharedMesh.bounds.size);
		Assert.Equal(new Vector3(6, 0.8f, 0), mask.GetComponent<MeshCollider>().sharedMesh.bounds.size);

		// While the tutorial's animated price flies, only that object takes input: the wave button waits.
		The.gameLogic.gui.inputBlockedByTutorial = true;
		The.gameLogic.gui.AnimatePrice(new GameResources(), -200, Vector3.zero);
		var price = The.gameLogic.gui.GetCurrentAnimatedObject();
		Assert.True(The.ui.GuiElementIsBlocked(WaveButton.instance.gameObject));
		Assert.False(The.ui.GuiElementIsBlocked(price));
		Assert.True(UI.InputIsBlocked());
		The.gameLogic.gui.CancelAllAnimateObject();
		Assert.False(UI.InputIsBlocked());
	}

	[Fact]
	public void J4_AfterTheLastLevelTheFinalScreenShowsOnce()
	{
		Host.Play("level24", save => {
			// The levels before it; the list's last entry, "game", is not a level to play.
			foreach (var level in CampaignSetup.Campaigns[Campaign.HumanCampaign].Levels.Where(l => l.Index < 24))
				save.CompleteLevel(level);
		});
		Assert.False(Session.sessionPlayer.WasFinalScreenShowed());
		The.gameLogic.Win();
		Host.Run("click Continue", "wait 1");
		Assert.Equal("FinalScreen", Application.loadedLevelName);
		Assert.True(Host.Shown("FinalScreen"));
		Assert.True(Session.sessionPlayer.WasFinalScreenShowed());
		Assert.True(SessionPlayer.LoadProgressRaw("").WasFinalScreenShowed());

		// Done once: with no level left to play, the game goes back to the menu instead.
		Session.LoadCurrentGameLevel();
		Host.Run("wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void J5_TheStartScreenFadesInItsScrollingBackgroundAndSizesTheLanguageLogo()
	{
		Host.Start();
		var background = UnityEngine.Object.FindObjectOfType<StartBackground>();
		Assert.Equal("PanelCenter", background.transform.parent.name);
		Assert.True(background.space.alpha < 0.5f);
		float x = background.space.uvRect.x;
		Host.Run("wait 2");
		Assert.Equal(1f, background.space.alpha);
		Assert.True(background.space.uvRect.x > x);

		var logo = UnityEngine.Object.FindObjectOfType<TextureByLanguage>();
		Assert.Equal("PanelCenter", logo.transform.parent.name);
		Assert.Same(logo.GetComponent<UITexture>(), logo.logoObject);
		Assert.Equal(512, logo.logoObject.width);
	}
}
