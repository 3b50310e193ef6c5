/// <summary>
/// Two reference points for measuring a spell's range: centre-to-edge or centre alone.
/// </summary>
public enum SpellRangeKind
{
	CenterToEdge,
	Center
}
