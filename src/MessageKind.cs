/// <summary>
/// Where a level message is drawn: centred, below the centre, or in the tool console.
/// </summary>
public enum MessageKind
{
	Centred,
	SubCentred,
	Tool,
}
