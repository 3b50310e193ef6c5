using System.Collections.Generic;

/// <summary>
/// Defaults of a skirmish against the computer.
/// </summary>
public static class SkirmishSetup
{
	public static Race HumanRace = Race.Human;
	public static Race AIRace = Race.Nature;
	public static DifficultyLevel DefaultDifficultyLevel = DifficultyLevel.Normal;

	/// <summary>
	/// Start resources (wood, crystal) by difficulty: the player gets less and the computer more
	/// as it gets harder.
	/// </summary>
	public static Dictionary<DifficultyLevel, GameResources> InitialHumanResources = new Dictionary<DifficultyLevel, GameResources>
	{
		{ DifficultyLevel.Easy, new GameResources(300, 300, 0) },
		{ DifficultyLevel.Normal, new GameResources(200, 250, 0) },
		{ DifficultyLevel.Hard, new GameResources(200, 200, 0) },
		{ DifficultyLevel.Insane, new GameResources(150, 150, 0) },
		{ DifficultyLevel.God, new GameResources(100, 100, 0) },
	};

	public static Dictionary<DifficultyLevel, GameResources> InitialComputerResources = new Dictionary<DifficultyLevel, GameResources>
	{
		{ DifficultyLevel.Easy, new GameResources(150, 150, 0) },
		{ DifficultyLevel.Normal, new GameResources(200, 250, 0) },
		{ DifficultyLevel.Hard, new GameResources(300, 300, 0) },
		{ DifficultyLevel.Insane, new GameResources(400, 400, 0) },
		{ DifficultyLevel.God, new GameResources(600, 600, 0) },
	};
}
