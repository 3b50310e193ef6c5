/// <summary>
/// Index into PrefabLibrary.versusImages: 0 for the big pictures, 1 for the small ones.
/// </summary>
public enum VersusImageKind
{
	Big = 0,
	Small = 1,
}
