/*
 * Builds a grid of friend buttons from the integration service's friend list and adds each friend
 * to checkedFriends as its button is made. OnFriendChecked keeps that list in step with the
 * checkboxes. Send gifts a life to the uids still in the list and then closes; ReloadFriends must
 * run before Send has a handler.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends lives to several friends at once: every friend starts checked, a click unchecks, and
/// Send gifts the checked ones.
/// </summary>
public class SendMassGiftPopup : IngamePopup
{
	private readonly List<FriendInfo> checkedFriends = new List<FriendInfo>();

	public void ReloadFriends()
	{
		checkedFriends.Clear();
		Transform row = GuiWidgets.Child<UIWidget>(transform, "Friends").transform;
		foreach (FriendButton old in row.GetComponentsInChildren<FriendButton>(true))
			Destroy(old.gameObject);
		int slot = 0;
		foreach (FriendInfo friend in Session.IntegrationService.GetFriends())
		{
			FriendButton button = NGUITools.AddChild<FriendButton>(row.gameObject);
			button.SetFriendInfo(friend, MonsterKind.None, 60, 60);
			// Seven buttons per row, 70 apart, with rows 80 lower. For example, slot 9 is column
			// 2, row 1, at (-70, -20).
			button.transform.localPosition = new Vector3(-210 + 70 * (slot % 7), 60 - 80 * (slot / 7), 0);
			button.CheckboxCallback(OnFriendChecked);
			checkedFriends.Add(friend);
			button.CheckboxCheck(checkedFriends);
			slot++;
		}
		SetButton("Send", Localization.Get("SendGifts"), () => {
			List<string> uids = new List<string>();
			foreach (FriendInfo friend in checkedFriends)
				uids.Add(friend.uid);
			if (uids.Count > 0)
				Session.IntegrationService.SendGift(uids, GiftType.Life);
			Close();
		});
	}

	private void OnFriendChecked(FriendInfo friend, bool isChecked)
	{
		if (!isChecked)
			checkedFriends.Remove(friend);
		else if (!checkedFriends.Contains(friend))
			checkedFriends.Add(friend);
	}
}
