/// <summary>
/// Interface and audio languages; the names match Localization's languages. None is the default
/// and ends audio fallback chains, All marks sounds that fit any language.
/// </summary>
public enum Language
{
	None,
	English,
	Russian,
	Latvian,
	Chinese,
	Spanish,
	Japanese,
	Korean,
	All,
}
