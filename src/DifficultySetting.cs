/// <summary>
/// Multipliers a DifficultyLevelConfig can change.
/// </summary>
public enum DifficultySetting
{
	FirstWaveDelay,
	DelayBetweenWaves,
	InitialResources,
	HeroDefaultSpellDelay,
}
