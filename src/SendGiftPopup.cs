using System.Collections.Generic;

/// <summary>
/// Sends a friend a life: shows the friend and a Send button; after sending it says so.
/// </summary>
public class SendGiftPopup : IngamePopup
{
	private FriendInfo friendInfo;

	public void SetFriendInfo(FriendInfo info)
	{
		friendInfo = info;
		SetLabel("Header", string.Format(Localization.Get("SendGiftTo"), info.GetFullName()));
		SetButton("Send", Localization.Get("SendGift"), () => {
			Session.IntegrationService.SendGift(new List<string> { friendInfo.uid }, GiftType.Life, sent => {
				if (sent)
					GuiBase.ShowDefaultIngamePopup(null, typeof(GiftSentPopup));
			});
			Close();
		});
	}
}
