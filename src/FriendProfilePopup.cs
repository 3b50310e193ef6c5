/// <summary>
/// Shows a friend's profile. The static helper creates the popup under the popup panel, fills it
/// and starts its animation. SetFriendInfo starts the photo load, sets the name and writes a first
/// stats text from the stored friend alone. It then requests additional data with SetText as the
/// callback, so the text is rewritten when the response arrives. The send-gift button opens the
/// gift popup for the stored friend.
/// </summary>
public class FriendProfilePopup : IngamePopup {
    public UISprite Loading;

    public UITexture PhotoTexture;

    public UILabel FriendNameLabel;

    public UILabel StatsLabel;

    public UIButton SendGiftButton;

    private FriendInfo friendInfo;

    public static void ShowFriendProfilePopup(FriendInfo friendInfo, System.Action onClose = null) {
        // The prefab is looked up by type and instantiated as a child of the shared popup panel.
        IngamePopup prefab = PrefabLibrary.GetPopup(typeof(FriendProfilePopup));
        FriendProfilePopup popup = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<FriendProfilePopup>();
        popup.SetFriendInfo(friendInfo);
        popup.onClose = onClose;
        popup.StartAnimation();
    }

    protected override void ManualStart() {
        UIEventListener.Get(SendGiftButton.gameObject).onClick = clicked => GuiBase.SendGiftPopup(null, friendInfo);
    }

    public void SetFriendInfo(FriendInfo newFriendInfo) {
        friendInfo = newFriendInfo;
        friendInfo.GetPhoto(Loading.gameObject, PhotoTexture.gameObject, MonsterKind.None, 100, 100);
        // Trim drops the separating newline when the first or last name is empty.
        FriendNameLabel.text = (friendInfo.name + "\n" + friendInfo.lastName).Trim();
        // A null response gives only the name, last name and uid lines until the extra data
        // arrives.
        SetText(null, newFriendInfo);
        friendInfo.GetAdditionalData(SetText, false);
    }

    /// <summary>
    /// Builds the text from the stored friendInfo field. A response, when present, adds one line
    /// per campaign with its last level, then lives, names and rating.
    /// </summary>
    private void SetText(FriendInfoResponse response, FriendInfo thisFriendInfo) {
        System.Text.StringBuilder text = new System.Text.StringBuilder(256);
        text.AppendLine(friendInfo.name);
        text.AppendLine(friendInfo.lastName);
        text.AppendLine(friendInfo.uid);

        if (response != null) {
            UnityEngine.Debug.Log(response.ToString());
            if (response.campaigns != null) {
                foreach (System.Collections.Generic.KeyValuePair<Campaign, CampaignInfo> campaign in response.campaigns.levels) {
                    text.Append(campaign.Key + "=>" + campaign.Value.lastLevel);
                    text.Append("\n");
                }
            }
            text.AppendLine(response.livesAmount.ToString());
            text.AppendLine(response.lastName);
            text.AppendLine(response.name);
            text.AppendLine(response.rating.ToString());
        }

        StatsLabel.text = text.ToString();
    }
}
