/*
 * Tests the main menu and scene flow. Each test opens the menu with World.Menu or Host.Start,
 * drives it with clicks and keys, then checks open popups, the quit flag, the loaded scene and the
 * written statistics.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void QuitAsksToConfirmDecliningKeepsTheMenuAndConfirmingEndsTheProgram()
	{
		World.Menu();
		Host.Run("click Quit");
		// World.Open returns the open popup of that type, or null when none is open.
		Assert.NotNull(World.Open<ConfirmPopup>());
		Host.Run("click Close");
		Assert.Null(World.Open<ConfirmPopup>());
		Assert.False(EngineHost.QuitRequested);
		Assert.True(Host.Shown("Singleplayer"));

		Host.Run("click Quit", "click Yes");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void AtTheEndOfInputTheGameShutsDownAsUnityDoesAndItsStatisticsAreWritten()
	{
		// The input runs out after the wait, and the host shuts the game down, writing
		// statistics.log.
		Host.Start(input: "wait 20");
		Assert.Contains("main_menu_Main", File.ReadAllText(Path.Combine(Application.persistentDataPath, "statistics.log")));
	}

	[Fact]
	public void ASceneLoadGoesThroughLoadingToTheSceneAsked()
	{
		World.Menu();
		Host.Run("click Singleplayer");
		Session.sessionPlayer.CompleteLevel(World.Level("level01"));
		var built = new List<string>();
		var build = EngineHost.BuildScene;
		// Wraps BuildScene so each scene name is recorded while the scene is still built.
		EngineHost.BuildScene = name => { built.Add(name); build(name); };
		Session.LoadScene("UpgradeScreen");
		// LoadScene builds Loading at once; the scene asked for follows a frame later.
		Assert.Equal(new[] { "Loading" }, built);
		Host.Run("wait 1");
		Assert.Equal(new[] { "Loading", "UpgradeScreen" }, built);
		Assert.Equal("UpgradeScreen", Application.loadedLevelName);
	}

	[Fact]
	public void TheInLevelMenuOpensTheKeyBindingsAndTheSpellHintShowsARebindAfter()
	{
		Host.Play("level06");
		var hint = GameObject.Find("SpawnHero").transform.FindChild("Shortcut").GetComponent<UILabel>();
		Assert.Equal("Alpha1", hint.text);
		Host.Run("click ConfigButton", "click ControlSettings");
		Assert.NotNull(World.Open<KeyboardSettingsPopup>());
		Host.Run("click Spell1: Alpha1", "key Q", "click Done");
		Assert.Null(World.Open<KeyboardSettingsPopup>());
		// The shortcut label follows the new binding.
		Assert.Equal("Q", hint.text);
	}

	[Fact]
	public void TheSkirmishDifficultyChosenIsTheOneTheNextPopupShows()
	{
		Host.Start();
		Host.Run("click Skirmish", "click NextDifficulty", "click Close", "click Skirmish");
		// One NextDifficulty click picks Hard, and the popup keeps it when it is reopened.
		Assert.Equal(DifficultyLevel.Hard, World.Open<DifficultyLevelSelector>().GetDifficulty());
	}
}
