/// <summary>
/// State of a Monster: Update switches Walk and Idle by movement, except during a cast.
/// </summary>
public enum MonsterState
{
	Idle,
	Walk,
	Casting,
	Dead
}
