/// <summary>
/// Bonus popup whose icon and reward label use the "star" sprite.
/// </summary>
public class BonusPopupStars : BonusPopup
{
	protected override string Icon
	{
		get { return "star"; }
	}
}
