/// <summary>
/// Bonus popup whose icon and reward label use the "ruby" sprite.
/// </summary>
public class BonusPopupRuby : BonusPopup
{
	protected override string Icon
	{
		get { return "ruby"; }
	}
}
