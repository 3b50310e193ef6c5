/// <summary>
/// A spell that a wave casts: first at StartTime seconds, then every Interval seconds.
/// </summary>
public class SpellWaveConfig
{
	public SpellKind SpellKind;
	public float StartTime;
	public float Interval;

	public SpellWaveConfig(SpellKind spellKind, float startTime, float interval)
	{
		SpellKind = spellKind;
		StartTime = startTime;
		Interval = interval;
	}
}
