using System;

namespace FriendsIntegration.Common
{
	/// <summary>
	/// Entry point of the map's friend markers for gifting: opens the send-gift popup for the
	/// friend, or the popup that says why no gift can be sent now.
	/// </summary>
	public static class ReceivedGiftPopup
	{
		public static void ShowSendGiftPopup(Action onClose, FriendInfo friendInfo)
		{
			GuiBase.SendGiftPopup(onClose, friendInfo);
		}
	}
}
