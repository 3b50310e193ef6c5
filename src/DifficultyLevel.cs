/// <summary>
/// The value is also the star count a win gives (Session.ToStars), so Easy gives one star and
/// Insane four. None is the default and means "not chosen".
/// </summary>
public enum DifficultyLevel
{
	None,
	Easy,
	Normal,
	Hard,
	Insane,
	God,
}
