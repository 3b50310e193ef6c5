using System.Collections.Generic;

/// <summary>
/// The current interface and audio languages (kept in Session) and the language settings of the
/// build (kept in GlobalSetup).
/// </summary>
public static class LanguageConfig
{
	public static Language CurrentLanguage
	{
		get { return Session.CurrentLanguage; }
		set { Session.CurrentLanguage = value; }
	}

	public static Language CurrentAudioLanguage
	{
		get { return Session.CurrentAudioLanguage; }
		set { Session.CurrentAudioLanguage = value; }
	}

	/// <summary>
	/// Before the main menu sets the project config, a build's default languages are used.
	/// </summary>
	public static List<Language> AudioLanguages
	{
		get { return (GlobalSetup.ProjectConfig ?? defaultConfig).AudioLanguages; }
	}

	private static readonly ProjectConfig defaultConfig = new ProjectConfig();

	public static Dictionary<Language, Language> AudioFallback
	{
		get { return GlobalSetup.AudioFallback; }
	}

	public static bool IsLanguageAllowed(Language language)
	{
		return GlobalSetup.IsLanguageAllowed(language);
	}
}
