using UnityEngine;

/// <summary>
/// A small player card (photo and name) on the versus and difficulty screens; without player info
/// it shows the hero's face.
/// </summary>
public class FriendSmallButton : MonoBehaviour
{
	public void SetFriendInfo(FriendInfo info, MonsterKind face)
	{
		GuiWidgets.Label(transform, "Name", info != null ? info.GetFullName() : Localization.Get(face.ToString()));
		(info ?? new FriendInfo()).GetPhoto(GuiWidgets.Child<UISprite>(transform, "Loading").gameObject, GuiWidgets.Child<UITexture>(transform, "Photo").gameObject, face, 100, 100);
	}

	public void SetFriendInfo(MonsterKind face)
	{
		SetFriendInfo(null, face);
	}
}
