using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A friend's photo and name, with a check box where friends are picked (invites, mass gifts).
/// </summary>
public class FriendButton : MonoBehaviour
{
	internal FriendInfo friendInfo;
	internal int slotNumber;

	private Action<FriendInfo, bool> checkboxCallback;
	private bool isChecked;

	public void SetFriendInfo(FriendInfo info, MonsterKind fallBackFace, int photoW, int photoH)
	{
		friendInfo = info;
		name = info.uid;
		GuiWidgets.Label(transform, "Name", info.GetFullName());
		UITexture photo = GuiWidgets.Child<UITexture>(transform, "Photo");
		UISprite loading = GuiWidgets.Child<UISprite>(transform, "Loading");
		info.GetPhoto(loading.gameObject, photo.gameObject, fallBackFace, photoW, photoH);
	}

	/// <summary>
	/// With a callback the button becomes a check box: a click toggles it and reports the state.
	/// </summary>
	public void CheckboxCallback(Action<FriendInfo, bool> callback)
	{
		checkboxCallback = callback;
		if (GetComponent<BoxCollider>() == null)
			gameObject.AddComponent<BoxCollider>().size = new Vector3(130, 170, 1);
		UIEventListener.Get(gameObject).onClick = clicked => SetChecked(!isChecked);
	}

	public void CheckboxCheck(List<FriendInfo> checkedFriends)
	{
		isChecked = checkedFriends.Contains(friendInfo);
		GuiWidgets.Sprite(transform, "Check", "checkbox-checked").enabled = isChecked;
	}

	private void SetChecked(bool value)
	{
		isChecked = value;
		GuiWidgets.Sprite(transform, "Check", "checkbox-checked").enabled = isChecked;
		if (checkboxCallback != null)
			checkboxCallback(friendInfo, isChecked);
	}
}
