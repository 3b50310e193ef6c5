/// <summary>
/// Graphics quality levels; the value is the index in Unity's quality settings
/// (QualityDetection.QualityCount is 7).
/// </summary>
public enum Quality
{
	Lowest,
	Low,
	Medium,
	Normal,
	Good,
	Highest,
	Ultra,
}
