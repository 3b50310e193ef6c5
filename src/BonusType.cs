/// <summary>
/// Why a bonus was granted; the names are the server's.
/// </summary>
public enum BonusType
{
	ONE_TIME,
	PER_DAY,
	PER_DAY_CHAINED,
	REFERRAL,
	VIP,
}
