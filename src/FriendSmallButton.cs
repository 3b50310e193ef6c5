using UnityEngine;

/// <summary>
/// A small player card (photo and name) on the versus and difficulty screens; without player info
/// it shows the hero's face.
/// </summary>
public class FriendSmallButton : MonoBehaviour
{
	public void SetFriendInfo(FriendInfo info, MonsterKind face)
	{
		if (info == null)
		{
			SetFriendInfo(face);
			return;
		}
		GuiWidgets.Label(transform, "Name", info.GetFullName());
		info.GetPhoto(GuiWidgets.Child<UISprite>(transform, "Loading").gameObject, GuiWidgets.Child<UITexture>(transform, "Photo").gameObject, face, 100, 100);
	}

	public void SetFriendInfo(MonsterKind face)
	{
		GuiWidgets.Label(transform, "Name", Localization.Get(face.ToString()));
		new FriendInfo().GetPhoto(GuiWidgets.Child<UISprite>(transform, "Loading").gameObject, GuiWidgets.Child<UITexture>(transform, "Photo").gameObject, face, 100, 100);
	}
}
