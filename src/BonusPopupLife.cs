/// <summary>
/// Bonus popup whose icon and reward label use the "life" sprite.
/// </summary>
public class BonusPopupLife : BonusPopup
{
	protected override string Icon
	{
		get { return "life"; }
	}
}
