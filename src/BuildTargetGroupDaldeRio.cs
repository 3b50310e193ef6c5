/// <summary>
/// The game's own copy of the editor's build target groups, so BuildSetup needs no editor code.
/// </summary>
public enum BuildTargetGroupDaldeRio
{
	WebPlayer,
}
