/// <summary>
/// Shared body of the bonus popups: the reward, and Share when the network allows it. Each
/// reward type has its own popup class, so each can have its own prefab.
/// </summary>
public abstract class BonusPopup : IngamePopup
{
	protected BonusResponse bonus;

	protected abstract string Icon { get; }

	public void SetBonus(BonusResponse bonusResponse)
	{
		bonus = bonusResponse;
		GuiWidgets.Sprite(transform, "Icon", Icon);
		SetLabel("Header", Localization.Get("Bonus" + bonus.bonusType));
		SetLabel("Reward", bonus.rewardType == RewardType.ITEM ? Localization.Get(bonus.name) : bonus.amount + " [" + Icon + "]");
		if (Session.IntegrationService.CanShare())
			SetButton("Share", Localization.Get("Share"), () => {
				Session.IntegrationService.ShareBonus(bonus, false);
				Close();
			});
	}
}
