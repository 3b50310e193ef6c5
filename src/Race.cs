public enum Race
{
	None,
	Human,
	Nature,
	Alien,
	/// <summary>Used where tables name the alien side; kept apart from Alien as the callers use both.</summary>
	Aliens,
	Neutral,
	Effects
}
