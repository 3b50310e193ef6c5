/// <summary>
/// Bonus popup whose icon and reward label use the "gold" sprite.
/// </summary>
public class BonusPopupGold : BonusPopup
{
	protected override string Icon
	{
		get { return "gold"; }
	}
}
