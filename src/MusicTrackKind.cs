/// <summary>
/// Music tracks; None, the default of LevelConfig.Music, means "the campaign's track".
/// </summary>
public enum MusicTrackKind
{
	None,
	Human,
	UpgradeScreen,
	Winner,
	Loser,
}
