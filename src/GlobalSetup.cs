using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings of this build of the game: what is allowed, developer switches and versions.
/// </summary>
public static class GlobalSetup
{
	public const string GameVersion = "1.0";
	public const int NetworkProtocolVersion = 1;

	/// <summary>
	/// The server stand-in listens on 127.0.0.1; its port comes from PROGRAM_SERVER_PORT.
	/// </summary>
	public static string LobbyServerAddress = IntegrationService.ServerAddress;

	public static ProjectConfig ProjectConfig;

	public static bool Developer;
	public static bool Cheats;
	public static bool NetworkCheats;
	public static bool ShowLog;

	/// <summary>
	/// Automated runs: AutoFocusButton presses highlighted buttons by itself.
	/// </summary>
	public static bool bot;

	public static bool allowFullScreen = true;
	public static bool allowShortCuts = true;
	public static bool MoveWithTouch = true;
	public static bool AllowAutoBuildUnits = true;
	public static bool AllowAutoResearchUnits = true;
	public static bool MultiplayerProgressFromCampaign = false;

	/// <summary>
	/// How much bigger units are drawn on the smallest phone screens (UI.PhoneK is 1 there).
	/// </summary>
	public static float UnitsScaleForPhones = 1.3f;

	public static List<Campaign> AllowedCampaigns = new List<Campaign> { Campaign.HumanCampaign };
	public static List<Race> AllowedRaces = new List<Race> { Race.Human, Race.Nature };
	public static Race[] RandomRaces = { Race.Human, Race.Nature };

	public static MultiplayerKind[] MultiplayerTypes =
	{
		MultiplayerKind.Skirmish, MultiplayerKind.QuickPlay, MultiplayerKind.Deathmatch, MultiplayerKind.DuelHuman, MultiplayerKind.DuelNature
	};

	public static List<Language> AllowedLanguages = new List<Language> { Language.English, Language.Russian, Language.Latvian };

	/// <summary>
	/// The language whose voices are used when a language has none of its own; every chain ends
	/// at None.
	/// </summary>
	public static Dictionary<Language, Language> AudioFallback = new Dictionary<Language, Language>
	{
		{ Language.English, Language.None },
		{ Language.Russian, Language.English },
		{ Language.Latvian, Language.Russian },
		{ Language.Chinese, Language.English },
		{ Language.Spanish, Language.English },
		{ Language.Japanese, Language.English },
		{ Language.Korean, Language.English },
		{ Language.All, Language.None },
	};

	/// <summary>
	/// An id made once per device and kept in PlayerPrefs.
	/// </summary>
	public static string DeviceID
	{
		get
		{
			string id = PlayerPrefs.GetString("DeviceID", string.Empty);
			if (string.IsNullOrEmpty(id))
			{
				id = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString("DeviceID", id);
				PlayerPrefs.Save();
			}
			return id;
		}
	}

	public static bool IsLanguageAllowed(Language language)
	{
		return AllowedLanguages.Contains(language);
	}

	public static void SetProjectConfig(ProjectConfig projectConfig)
	{
		ProjectConfig = projectConfig;
	}

	/// <summary>
	/// A scene started without the main menu has no project config yet; it gets an empty one.
	/// </summary>
	public static void CheckProjectSettings()
	{
		if (ProjectConfig == null)
		{
			Debug.LogWarning("No project config: the scene was started without the main menu");
			ProjectConfig = new ProjectConfig();
		}
	}

	public static void EnableDeveloper()
	{
		Debug.Log("Developer mode on");
		Developer = true;
		Cheats = true;
	}
}
