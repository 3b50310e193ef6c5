/// <summary>
/// How the modifiers of an mfloat combine with its base value.
/// </summary>
public enum MMode
{
	MultiplyAll,
}
