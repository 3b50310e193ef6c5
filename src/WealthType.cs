/// <summary>
/// Balances kept by the integration service; the names are the server's wealth types.
/// </summary>
public enum WealthType
{
	RUBIES,
	BONUS_RUBIES,
	LIVES,
	PREMIUM_ACCOUNT,
}
