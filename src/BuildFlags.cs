/// <summary>
/// Build options that choose the scenes and packs of BuildSetup.
/// </summary>
[System.Flags]
public enum BuildFlags
{
	ShowLogo = 1,
	HideComix = 2,
	HideStarring = 4,
	Minimal = 8,
	Demo = 16,
}
