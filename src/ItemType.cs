/// <summary>
/// Store items; the names are the store's product ids (parsed with Enum.Parse).
/// </summary>
public enum ItemType
{
	purchase_rubies,
	premium_account,
}
