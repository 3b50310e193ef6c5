/// <summary>
/// Player-facing names of the game's types.
/// </summary>
public static class Types
{
	/// <summary>
	/// Race.None stands for a random race in the race choices.
	/// </summary>
	public static string RaceString(Race race)
	{
		return Localization.Get(race == Race.None ? "RandomRace" : race.ToString());
	}
}
