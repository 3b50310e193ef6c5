/// <summary>
/// Facing of sprite units, written to MobAnimator.Direction (an int).
/// </summary>
public static class AImg
{
	public const int Down = 0;
	public const int Left = 1;
	public const int Right = 2;
	public const int Up = 3;
}
