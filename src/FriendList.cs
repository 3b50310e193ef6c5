using UnityEngine;

/// <summary>
/// The friends panel of the menus: a row of the friends the integration service knows (a click
/// opens the friend's profile), a button to minimize or maximize it, a mute switch for the chat
/// sounds and the chat join button.
/// </summary>
public class FriendList : MonoBehaviour
{
	private static FriendList instance;

	public FriendButton friendButtonPrefab;
	internal bool muted;
	internal int windowWidth = 1280;

	private bool maximized = true;
	private GameObject friendsRow;

	public static FriendList GetInstance()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
		friendsRow = GuiWidgets.Child<UIWidget>(transform, "Friends").gameObject;
		GuiWidgets.Button(transform, "MinMax", "-", () => Maximize(!maximized));
		GuiWidgets.Button(transform, "Mute", Localization.Get("Mute"), () => {
			muted = !muted;
			GuiWidgets.Label(transform.FindChild("Mute"), "Label", Localization.Get(muted ? "Unmute" : "Mute"));
		});
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// Shows the panel and rebuilds the row from the friends list.
	/// </summary>
	public void EnableFriends()
	{
		NGUITools.SetActive(gameObject, true);
		foreach (FriendButton old in friendsRow.GetComponentsInChildren<FriendButton>(true))
			Destroy(old.gameObject);
		if (!Session.IntegrationServiceExists())
			return;
		int slot = 0;
		foreach (FriendInfo friend in Session.IntegrationService.GetFriends())
		{
			FriendInfo info = friend;
			FriendButton button = friendButtonPrefab != null
				? NGUITools.AddChild(friendsRow, friendButtonPrefab.gameObject).GetComponent<FriendButton>()
				: NGUITools.AddChild<FriendButton>(friendsRow);
			button.SetFriendInfo(info, MonsterKind.None, 60, 60);
			button.slotNumber = slot;
			button.transform.localPosition = new Vector3(70 * slot, 0, 0);
			if (button.GetComponent<BoxCollider>() == null)
				button.gameObject.AddComponent<BoxCollider>().size = new Vector3(60, 60, 1);
			UIEventListener.Get(button.gameObject).onClick = clicked => FriendProfilePopup.ShowFriendProfilePopup(info);
			slot++;
		}
		UpdateFriendSupported();
		Resize();
	}

	public void Maximize(bool maximize)
	{
		maximized = maximize;
		NGUITools.SetActive(friendsRow, maximize);
		GuiWidgets.Label(transform.FindChild("MinMax"), "Label", maximize ? "-" : "+");
	}

	/// <summary>
	/// The panel sits along the bottom edge, as wide as the window in interface units.
	/// </summary>
	public void Resize()
	{
		float height = GuiBase.screenHeight / GuiBase.resizeKoef;
		transform.localPosition = new Vector3(-windowWidth / 2f + 40, -height / 2f + 40, 0);
	}

	/// <summary>
	/// Before the player joins the chat, a Join button stands in for it.
	/// </summary>
	public void SetPreChat()
	{
		ChatWindow chat = GetComponentInChildren<ChatWindow>(true);
		if (chat == null)
			return;
		GameObject join = null;
		join = GuiWidgets.Button(transform, "JoinChat", Localization.Get("JoinChat"), () => {
			chat.Join();
			NGUITools.SetActive(join, false);
		});
	}

	public void UpdateFriendSupported()
	{
		bool supported = Session.IntegrationServiceExists() && Session.IntegrationService.IsFriendsSupported();
		NGUITools.SetActive(friendsRow, supported && maximized);
	}
}
