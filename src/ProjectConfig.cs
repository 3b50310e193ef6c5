using System;
using System.Collections.Generic;

/// <summary>
/// Facts about the build, filled in when the build is made. It is a field of the main menu (which
/// Unity fills, as the class is serializable); GlobalSetup keeps the current one.
/// </summary>
[Serializable]
public class ProjectConfig
{
	public string BuildConfig = string.Empty;
	public string BuildDate = string.Empty;
	public string LastBuildMachine = string.Empty;
	public string LastBuildUser = string.Empty;

	/// <summary>
	/// Languages the build has voices for; others fall back through GlobalSetup.AudioFallback.
	/// </summary>
	public List<Language> AudioLanguages = new List<Language> { Language.English, Language.Russian };
}
