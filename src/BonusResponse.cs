/// <summary>
/// A bonus granted by the server (daily, one time, referral, VIP...), sent at login and in pings.
/// </summary>
public class BonusResponse
{
    public string id;
    public BonusType bonusType;
    public RewardType rewardType;
    public int amount;
    /// <summary>
    /// Item name for RewardType.ITEM.
    /// </summary>
    public string name;
    public int day;

    public override string ToString()
    {
        return string.Format("Bonus {0}: {1} {2} {3} {4}, day {5}", id, bonusType, rewardType, amount, name, day);
    }
}
