using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The developer mode, test scenes, save stress test, cheats, admin page, bot mode and error console.</summary>
public class DevTests
{
	const string DeveloperKeys = "key LeftShift+LeftControl+LeftAlt+F2";

	[Fact]
	public void K1_DeveloperKeysShowTheTestsAndAnUnknownTestSceneIsRefused()
	{
		Host.Start();
		// F2 alone, without the three modifiers, must leave developer mode off, as the next
		// assertion checks.
		Host.Run("wait 20", "key F2", "click Options");
		Assert.False(Host.Shown("Tests"));
		Assert.Contains("label: Version " + GlobalSetup.GameVersion + " ", EngineHost.Drawn);
		Host.Run(DeveloperKeys);
		Assert.True(GlobalSetup.Developer && GlobalSetup.Cheats);
		Assert.True(Host.Shown("Tests"));
		Assert.True(EngineHost.Drawn.Contains("label: " + GlobalSetup.LobbyServerAddress));
		Host.Run("click Tests");
		Assert.True(new[] { "Benchmark", "AllUnits", "BotWars", "Stability", "RAM", "Saves", "Logs" }.All(Host.Shown));
		Host.Run("click Benchmark", "wait 1");
		string log = Host.Log.ToString();
		Assert.Contains("Load scene Benchmark2", log);
		// Benchmark asks for scene Benchmark2, which the build settings lack, so the load is
		// logged as refused and the loaded level name reads Loading.
		Assert.Contains("Level 'Benchmark2' (-1) couldn't be loaded because it has not been added to the build settings.", log);
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void K2_TheSavesTestUploadsTenChangedSavesAndLogsLogTheDevice()
	{
		using (var server = new Server())
		{
			Host.Start();
			Host.Run("wait 3", "click Singleplayer", "wait 1", "click Close", DeveloperKeys, "click Options", "click Tests");
			// Counting save requests before the click keeps the ones made while starting and
			// entering the campaign out of the expected ten.
			int saves = server.Served("save");
			Host.Run("click Saves", "wait 3");
			Assert.Equal(saves + 10, server.Served("save"));
			string log = Host.Log.ToString();
			for (int i = 0; i < 10; i++)
				Assert.Contains("Save " + i + "\n", log);
			// Cheats are on, so each save has one more gold; the server holds the last one.
			var save = Session.LoadSave(false);
			// LoadSave(false) reads the stored save; the remote hash matching the local one ties
			// it to the last upload.
			Assert.Equal(10, save.CurrentGold);
			Assert.Equal(SessionPlayer.GetLocalHash(""), PlayerPrefs.GetString("save_remote_hash"));
			Host.Run("click Logs");
			Assert.Contains("GlobalSetup.DeviceID: " + GlobalSetup.DeviceID, Host.Log.ToString());
			Assert.Contains("Unreported transactions: 0", Host.Log.ToString());
		}
	}

	[Fact]
	public void K3_InLevelCheatKeysWorkOnlyWithCheatsOn()
	{
		Host.Play("level06");
		int crystal = LevelTests.Crystal;
		// Without cheats, F8 and KeypadPlus must change neither crystal nor time scale.
		Host.Run("key F8", "key KeypadPlus");
		Assert.Equal(crystal, LevelTests.Crystal);
		Assert.Equal(1, Time.timeScale);

		// Turns on the cheat keys without typing the chord.
		GlobalSetup.EnableDeveloper();
		Host.Run("key F8");
		Assert.Equal(crystal + 1000, LevelTests.Crystal);
		Host.Run("key KeypadPlus");
		// KeypadPlus takes the time scale from 1 to 1.5, and KeypadMinus brings it back to 1
		// within three decimals.
		Assert.Equal(1.5f, Time.timeScale);
		Host.Run("key KeypadMinus", "key F10");
		Assert.Equal(1, Time.timeScale, 3);
		Assert.Equal(10000, The.gameLogic.HP);
		// F11 alone only marks the game as ended with cheats; LeftShift+F11 ends it, as a win.
		Host.Run("key F11");
		Assert.True(The.gameLogic.GameEndedWithCheats);
		Assert.False(The.gameLogic.GameEnded);
		Host.Run("key LeftShift+F11");
		Assert.True(The.gameLogic.GameEnded);
		Assert.Equal(FinishState.Win, The.gameLogic.finishState);
	}

	[Fact]
	public void K4_TheAdminPageShowsItsUserLineAndCancelGoesToTheProfile()
	{
		Host.Start();
		Host.Run("wait 20");
		// The Admin state is set directly; Cancel leads to a screen with Back and without the main
		// menu's Singleplayer.
		UnityEngine.Object.FindObjectOfType<MainMenu>().SetState(MainMenu.MainMenuState.Admin);
		Host.Run("wait 0.1");
		Assert.True(EngineHost.Drawn.Contains("label: AdminPage"));
		Assert.True(EngineHost.Drawn.Contains("label: VKUser"));
		Host.Run("click Cancel");
		Assert.False(EngineHost.Drawn.Contains("label: AdminPage"));
		Assert.True(Host.Shown("Back"));
		Assert.False(Host.Shown("Singleplayer"));
	}

	[Fact]
	public void K5_InBotModeAFocusedButtonPressesItself()
	{
		Host.Start();
		Host.Run("wait 20");
		GameObject.Find("Options").AddComponent<AutoFocusButton>();
		// With bot mode off, the focused button stays unpressed, so Reset profile does not show
		// yet.
		Host.Run("wait 2");
		Assert.False(Host.Shown("Reset profile"));
		GlobalSetup.bot = true;
		Host.Run("wait 1.5");
		Assert.Contains("Bot setting changed to: True for Options", Host.Log.ToString());
		Assert.True(Host.Shown("Reset profile"));
	}

	[Fact]
	public void K6_InsertShowsTheLogAndATamperedSaveBlocksTheLevelsEnd()
	{
		Host.Play("level06");
		Assert.False(Host.Shown("Log"));
		Host.Run("key Insert");
		Assert.True(GlobalSetup.ShowLog);
		Assert.True(Host.Shown("Log"));

		// A checksum that does not match the JSON sets the tamper flag, and while it is set Win is
		// refused and logged.
		JsonHelper.FromSignedJson<SessionPlayer>("{}", "not its checksum");
		Host.Run("wait 0.1");
		Assert.True(GameLogic.WasHacked);
		The.gameLogic.Win();
		Assert.Contains("Cannot finish level when hacking detected", Host.Log.ToString());
		Assert.False(The.gameLogic.GameEnded);

		// The menu's console: errors show with the log on, fatal ones always.
		GlobalSetup.ShowLog = false;
		Session.LoadScene("MainMenu");
		Session.LogError("An error");
		Session.LogFatal("A fatal error");
		Host.Run("wait 0.1");
		Assert.True(EngineHost.Drawn.Contains("label: A fatal error"));
		Assert.False(EngineHost.Drawn.Contains("label: An error"));
		GlobalSetup.ShowLog = true;
		Host.Run("wait 0.1");
		Assert.True(EngineHost.Drawn.Contains("label: An error"));
		// The console keeps the last 11 entries, and a repeat of the last one only once.
		for (int i = 0; i < 12; i++)
			Session.Log("Entry " + i);
		Host.Run("wait 0.1");
		// Of twelve entries, Entry 0 is dropped, and the fatal error logged earlier has also
		// scrolled out.
		Assert.Equal(Enumerable.Range(1, 11).Select(i => "label: Entry " + i), EngineHost.Drawn.Where(d => d.StartsWith("label: Entry")));
		Assert.False(EngineHost.Drawn.Contains("label: A fatal error"));
		Session.Log("Entry 11");
		Host.Run("wait 0.1");
		Assert.Equal(1, EngineHost.Drawn.Count(d => d == "label: Entry 11"));
	}
}
