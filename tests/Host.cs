using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host's part as a new process starts it, each test in its own data folder.</summary>
static class Host
{
	/// <summary>The game's log (standard error) since the last start.</summary>
	public static StringWriter Log;

	/// <summary>
	/// The game started with the state a new process has (session, no developer flags, no tampering seen,
	/// time at normal speed, key bindings to set up, the language read from the settings), on a new data folder unless keepData, as the device given when one is;
	/// given an input, the whole program runs on it as typed commands, to their end.
	/// </summary>
	public static void Start(bool keepData = false, string device = null, string input = null)
	{
		GlobalSetup.Developer = GlobalSetup.Cheats = GlobalSetup.ShowLog = GlobalSetup.bot = false;
		JsonHelper.ClearHacking();
		typeof(GameLogic).GetField("hacked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Time.timeScale = 1;
		typeof(MainMenu).GetField("keysInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		// The Resources stand-in keeps its blank prefabs past EngineHost.Reset, which destroys them.
		((IDictionary)typeof(Resources).GetField("s_Assets", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		Session.Save = Session.sessionPlayer = null;
		Session.CurrentLanguage = Session.CurrentAudioLanguage = Language.English;
		typeof(Localization).GetField("mLanguage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Session.CurrentLevel = null;
		Session.GameType = GameType.None;
		if (!keepData)
			Environment.SetEnvironmentVariable("PROGRAM_DATA", Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N")));
		EngineHost.Reset();
		if (device != null)
			PlayerPrefs.SetString("DeviceID", device);
		Log = new StringWriter();
		Console.SetError(Log);
		if (input == null)
			Program.Start();
		else
		{
			Console.SetIn(new StringReader(input));
			Program.Main(new string[0]);
		}
	}

	/// <summary>A campaign level loaded as the menus load it: a campaign game with the profile's save, then Session.LoadLevel.</summary>
	public static PlayerClass Play(string scene, Action<SessionPlayer> change = null)
	{
		Start();
		Run("wait 1");
		var level = CampaignSetup.Campaigns.Values.SelectMany(c => c.Levels).First(l => l.Scene == scene);
		Session.GameType = GameType.Campaign;
		Session.Save = Session.sessionPlayer = SessionPlayer.CreateDefaultSave(level.Campaign);
		if (change != null)
			change(Session.sessionPlayer);
		Session.LoadLevel(level);
		Run("wait 1");
		Assert.Equal(scene, Application.loadedLevelName);
		return The.Players.Local;
	}

	public static void Run(params string[] commands)
	{
		foreach (var command in commands)
			Program.Command(command);
	}

	public static void RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f)
			Run("wait 0.5");
		Assert.True(done());
	}

	public static bool Shown(string name)
	{
		return EngineHost.SceneObjects.Any(go => go.activeInHierarchy && go.name == name);
	}
}
