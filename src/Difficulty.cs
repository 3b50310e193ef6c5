/// <summary>
/// A level whose DefaultDifficulty is Unused (the field's default) lets the player choose.
/// </summary>
public static class Difficulty
{
	public const DifficultyLevel Unused = default(DifficultyLevel);
}
