/// <summary>
/// How SpellConfig measures its range: between body edges (default) or between centres.
/// Same order as SpellRangeKind, which the level config carries.
/// </summary>
public enum RangeKind
{
	CenterToEdge,
	Center
}
