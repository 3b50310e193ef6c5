/// <summary>
/// What a friend's gift gives; the server sends the name.
/// </summary>
public enum GiftType
{
	Life,
}
