/// <summary>
/// What follows a defeat (Session.RessurectMode); None ends the level as lost.
/// </summary>
public enum DefeatMode
{
	None,
}
