/*
 * Shows one friend tile with a photo, an online marker and a life-gift button, and opens a profile
 * or gift popup when clicked. SetFriendInfo stores the friend, starts the photo load and requests
 * additional data with UpdateAdditionalData as the callback. That callback, Start and Reset all
 * end in SetLives, which shows the gift button and enables the collider together. At Start each
 * tile also shifts its renderers' sorting order using a counter shared by all tiles.
 */
using FriendsIntegration.Common;
using UnityEngine;

public class FriendButtonUnity : MonoBehaviour
{

    internal FriendInfo friendInfo;
    internal int slotNumber;
    public GameObject onlineObject;

    public GameObject lifeButton;
    public SpriteRenderer Loading;
    public MeshRenderer PhotoTexture;

    bool showProfilePopup;

    Vector3 ScaleTo = new Vector3(1.2f, 1.2f, 1.2f);
    Vector3 OriginalScale = new Vector3(1.0f, 1.0f, 1.0f);

    /// <summary>
    /// Static and shared by every tile; it grows by one on each Start and is never reset here.
    /// </summary>
    static int rendererOffset = 0;

    void UpdateRenderer()
    {
        
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        Debug.Log("Found renderers in " + this.name + " " + renderers.Length);

        foreach (Renderer r in renderers)
        {
            // Tiles are spaced 5 sorting steps apart, so the third tile started shifts its
            // renderers by 10 and draws above the earlier ones.
            var offset = rendererOffset*5;
            r.sortingOrder += offset;
            Debug.Log(r.name + " " + r.sortingOrder + " - " + offset);
        }

        rendererOffset++;
    }

    void Start()
    {
        UpdateRenderer();
        UpdateData();
        
    }

    void OnMouseDown()
    {
        if (IngamePopup.PopupsShown())
        {
            return;
        }
        
        if (showProfilePopup)
        {
            // Both popups receive a callback that re-requests the friend's additional data,
            // passing true where SetFriendInfo passes false.
            FriendProfilePopup.ShowFriendProfilePopup(friendInfo, () => friendInfo.GetAdditionalData(UpdateAdditionalData, true));
        }
        else
        {
            ReceivedGiftPopup.ShowSendGiftPopup(() => friendInfo.GetAdditionalData(UpdateAdditionalData, true),friendInfo);
        }
    }

    public void OnMouseEnter()
    {
        if (IngamePopup.PopupsShown())
        {
            return;
        }

        TweenScale.Begin(lifeButton, 0.2f, ScaleTo);
    }

    public void OnMouseExit()
    {
        if (IngamePopup.PopupsShown())
        {
            return;
        }

        TweenScale.Begin(lifeButton, 0.3f, OriginalScale);
    }

    internal void SetFriendInfo(
        FriendInfo newFriendInfo,
        MonsterKind fallbackFace = MonsterKind.None,
        int photoW = 100,
        int photoH = 100)
    {
        // Replacing a friend with a different name only logs an error; the new info is stored
        // anyway.
        if (friendInfo == null)
        {
            friendInfo = newFriendInfo;
        }
        else
        {
            if (friendInfo.name != newFriendInfo.name)
            {
                Debug.LogError("Replacing friend info " + friendInfo.GetFullName() + "->" + newFriendInfo.GetFullName());
            }
            friendInfo = newFriendInfo;
        }
        
        friendInfo.GetPhoto(Loading.gameObject, PhotoTexture.gameObject, fallbackFace, photoW, photoH);
        if (onlineObject != null)
        {
            NGUITools.SetActive(onlineObject, friendInfo.online);
        }

        friendInfo.GetAdditionalData(UpdateAdditionalData, false);
    }

    void UpdateAdditionalData(FriendInfoResponse friendInfoResponse, FriendInfo thisFriendInfo)
    {
        // A null response, as UpdateData sends when no friend is set, leaves the marker and the
        // gift button unchanged.
        if (friendInfoResponse != null)
        {
            if (onlineObject != null)
            {
                NGUITools.SetActive(onlineObject, friendInfoResponse.online);
            }
            SetLives(friendInfoResponse);
        }
    }

    void SetLives(FriendInfoResponse friendInfoResponse)
    {
        // The gift button appears only if the friend is not the logged-in player, has fewer than
        // RubySetup.MaxLives lives, and login data allows sending gifts now. The collider is
        // switched with it, so the tile takes clicks only when a gift can be sent, unless
        // showProfilePopup is set.
        if (Session.IntegrationService.GetMyInfo() != friendInfo && friendInfoResponse != null &&
            friendInfoResponse.livesAmount < RubySetup.MaxLives && Session.IntegrationService.LoginData != null && Session.IntegrationService.LoginData.CanGiftsBeSentNow)
        {
            if (lifeButton != null)
            {
                NGUITools.SetActive(lifeButton.gameObject, true);
            }
            if (GetComponent<Collider>() != null && !showProfilePopup)
            {
                GetComponent<Collider>().enabled = true;
            }
        }
        else
        {
            if (lifeButton != null)
            {
                NGUITools.SetActive(lifeButton.gameObject, false);
            }
            if (GetComponent<Collider>() != null && !showProfilePopup)
            {
                GetComponent<Collider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Reapplies the cached response; friendInfo must already be set.
    /// </summary>
    internal void Reset()
    {
        UpdateAdditionalData(friendInfo.friendInfoResponse, friendInfo);
    }

    void UpdateData()
    {
        if (friendInfo != null)
        {
            UpdateAdditionalData(friendInfo.friendInfoResponse, friendInfo);
        }
        else
        {
            UpdateAdditionalData(null, null);
        }
    }

}
