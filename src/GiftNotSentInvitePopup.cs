/// <summary>
/// The button calls InviteFriends on the integration service and then closes the popup.
/// </summary>
public class GiftNotSentInvitePopup : IngamePopup {
    public UIButton inviteButton;

    protected override void ManualStart() {
        UIEventListener.Get(inviteButton.gameObject).onClick = clicked => {
            Session.IntegrationService.InviteFriends();
            Close();
        };
    }
}
