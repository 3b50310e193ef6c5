/// <summary>
/// How a unit is drawn, which decides how it turns to face its direction.
/// </summary>
public enum VolumeKind
{
	_3D,
	_2DOneSided,
	_2DTwoSided,
	Sprite,
}
