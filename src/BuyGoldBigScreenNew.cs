/// <summary>
/// The gold exchange opened from the shop rather than for a missing amount.
/// </summary>
public class BuyGoldBigScreenNew : BuyGoldScreenNew
{
	protected override void ManualStart()
	{
		SetDescrKey("BuyGoldDescr");
	}
}
