/// <summary>
/// What a bonus pays out; the names are the server's.
/// </summary>
public enum RewardType
{
	RUBIES,
	GOLD,
	ITEM,
	LIFE,
	STARS,
}
