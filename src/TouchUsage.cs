/// <summary>
/// What a touch has been claimed for. A touch starts Free, or UI when it begins while the UI is
/// in a mode of its own (see InputManager).
/// </summary>
public enum TouchUsage
{
	Free,
	UI,
	Spell,
	HeroShoot,
	SetRallyPoint,
	CustomTouch,
}
