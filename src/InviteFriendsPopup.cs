/// <summary>
/// Lists friends as checkable buttons in a scrollable three-column grid. When the send button is
/// pressed, the checked friends go to inviteAction and the popup closes. SetFriends creates one
/// button per friend, and every friend starts checked. Checkbox changes keep checkedFriends in step
/// through CheckboxCallback.
/// </summary>
public class InviteFriendsPopup : IngamePopup {
    public FriendButton extistingFriendButtonPrefab;

    public UnityEngine.GameObject existingFriendsPanel;

    public UIButton sendGiftsButton;

    public UIScrollView scrollView;

    public System.Action<System.Collections.Generic.List<FriendInfo>> inviteAction;

    private System.Collections.Generic.List<FriendInfo> friendList = new System.Collections.Generic.List<FriendInfo>();

    private System.Collections.Generic.List<FriendInfo> checkedFriends = new System.Collections.Generic.List<FriendInfo>();

    private System.Collections.Generic.List<FriendButton> friendButtonsList = new System.Collections.Generic.List<FriendButton>();

    /// <summary>
    /// Grid layout in local units: spacing and spacingY are the column and row steps, and paddingX
    /// and paddingY give the position of slot 0.
    /// </summary>
    private int spacing = 144;

    private int spacingY = 190;

    private int paddingX = -144;

    private int paddingY = 90;

    protected override void ManualStart() {
        UIEventListener.Get(sendGiftsButton.gameObject).onClick = clicked => SendInvitation();
    }

    private void SendInvitation() {
        if (inviteAction != null) {
            // The live checkedFriends list is passed, not a copy.
            inviteAction(checkedFriends);
        }
        Close();
    }

    internal void SetFriends(System.Collections.Generic.List<FriendInfo> newfriendList) {
        friendList = newfriendList;
        friendButtonsList = new System.Collections.Generic.List<FriendButton>();
        int slot = 0;
        foreach (FriendInfo friend in friendList) {
            AddFriendButton(slot, friend);
            slot++;
        }
    }

    /// <summary>
    /// Adding is guarded, so a friend appears at most once; unchecking a friend who is not in the
    /// list changes nothing.
    /// </summary>
    private void CheckboxCallback(FriendInfo friendInfo, bool Checked) {
        if (Checked) {
            if (!checkedFriends.Contains(friendInfo)) {
                checkedFriends.Add(friendInfo);
            }
        } else {
            checkedFriends.Remove(friendInfo);
        }
    }

    private void AddFriendButton(int x, FriendInfo friendInfo) {
        FriendButton button = NGUITools.AddChild(existingFriendsPanel, extistingFriendButtonPrefab.gameObject).GetComponent<FriendButton>();
        SetPosition(button, x);
        button.CheckboxCallback(CheckboxCallback);
        button.SetFriendInfo(friendInfo, MonsterKind.None, 100, 100);
        // Each new friend is added to the checked list first, and CheckboxCheck then receives that
        // list.
        CheckboxCallback(button.friendInfo, true);
        button.CheckboxCheck(checkedFriends);
        // The drag-scroll component lets drags that start on a button move the scroll view.
        UIDragScrollView dragScroll = button.gameObject.AddComponent<UIDragScrollView>();
        dragScroll.scrollView = scrollView;
        friendButtonsList.Add(button);
    }

    private void SetPosition(FriendButton friend, int x) {
        // Slot x goes to column x % 3 and row x / 3. Slot 4 lands at (-144 + 144, 90 - 190) = (0,
        // -100), with a z of -1.
        friend.transform.localPosition = new UnityEngine.Vector3(paddingX + x % 3 * spacing, paddingY - x / 3 * spacingY, -1f);
        friend.slotNumber = x;
    }
}
