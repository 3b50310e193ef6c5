/*
 * Holds one friend or opponent profile and lazily loads the extra data and photo shown for it.
 * GetAdditionalData either reuses the cached friendInfoResponse or asks the integration service
 * for it, keeping the callback in a field that GetFriendInfoCallback fires when the response
 * arrives. GetPhoto chooses between a fallback face, a coroutine download and the cached texture,
 * and each path that yields a texture ends in SetTexture, which fits it into the requested box on
 * the target's UITexture or MeshRenderer. The name getters prefer the profile's own fields, fall
 * back to the response's names and write the chosen value back.
 */
using System;
using System.Collections;
using UnityEngine;

public class FriendInfo
{
    public string uid;
    public string name;
    public string lastName;
    public string photo;
    public bool online;
    private Texture2D mTex;
    /// <summary>
    /// Cached extra data: null until fetched or built by CheckFriendInfoResponse, and
    /// GetAdditionalData fetches again only when it is null or forced.
    /// </summary>
    internal FriendInfoResponse friendInfoResponse;

    /// <summary>
    /// Only the latest callback is kept, so if GetAdditionalData is called again before a response
    /// arrives, both responses fire the newer callback.
    /// </summary>
    private Action<FriendInfoResponse, FriendInfo> additionalDataCallback;

    /* FOR JSON COMPATIBILITY */
    public FriendInfo(){}

    public FriendInfo(Texture2D photoTexture)
    {
        this.mTex = photoTexture;
    }

    /// <summary>
    /// CheckFriendInfoResponse runs first so that friendInfoResponse exists before the rating is
    /// copied into it; uid is left unset.
    /// </summary>
    public FriendInfo(OpponentInfoResponse opponentInfo)
    {
        name = opponentInfo.name;
        photo = opponentInfo.photo;
        CheckFriendInfoResponse();
        friendInfoResponse.rating = opponentInfo.rating;
        friendInfoResponse.name = opponentInfo.name;
    }

    public override string ToString()
    {
        return string.Format("FriendInfo: Uid: {0}, Name: {1}, Last Name: {2}, Photo: {3} ------{4}", uid, name, lastName, photo, friendInfoResponse);
    }

    public void GetAdditionalData(Action<FriendInfoResponse, FriendInfo> additionalCallback, bool forced = false)
    {
        // Only the empty string counts as having no uid; in that case the callback gets a null
        // response at once and nothing is cached.
        if (uid != string.Empty)
        {
            this.additionalDataCallback = additionalCallback;
            if (friendInfoResponse == null || forced)
            {
                // GetFriendInfoCallback stores the fetched response before invoking the saved
                // callback, so later calls take the cached branch.
                Session.IntegrationService.GetFriendInfoResponse(this, GetFriendInfoCallback);
            }
            else
            {
                // Cached path: the callback fires synchronously, before GetAdditionalData returns.
                GetFriendInfoCallback(friendInfoResponse);
            }
        }
        else
        {
            if (additionalCallback != null)
            {
                additionalCallback(null, this);
            }
        }
    }

    private void GetFriendInfoCallback(FriendInfoResponse response)
    {
        friendInfoResponse = response;
        if (additionalDataCallback != null)
        {
            additionalDataCallback(response, this);
        }
    }
    
    internal void GetPhoto(GameObject loading, GameObject photoTexture, MonsterKind fallBackFace = MonsterKind.None, int photoW = 100, int photoH = 100)
    {
        // No photo url: go straight to the fallback face without any download.
        if (string.IsNullOrEmpty(photo))
        {
            SetFallBackTexture(loading, photoTexture, photoW, photoH, fallBackFace);
        }
        else
        {
            // mTex doubles as the cache: once any texture is set, downloaded or fallback, later
            // calls reuse it without downloading.
            if (mTex == null)
            {
                // The coroutine runs on the shared UI root, so it can outlive the target widget;
                // SetTexture checks for a destroyed target.
                GuiBase.UIRoot2D.StartCoroutine(StartDownload(loading, photoTexture, photoW, photoH, fallBackFace));
            }
            else
            {
                SetTexture(loading, photoTexture, photoW, photoH);
            }
        }
    }
    
    /// <summary>
    /// Empty urls and any url containing .gif are rejected, and those photos get the fallback face
    /// instead.
    /// </summary>
    private static bool CorrectUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return false;
        }
        
        if (url.Contains(".gif"))
        {
            return false;
        }
        
        return true;
    }
    
    private IEnumerator StartDownload(GameObject loading, GameObject photoTexture, int photoW, int photoH, MonsterKind fallBackFace)
    {
        if (CorrectUrl(photo))
        {
            // The loading indicator stays visible until SetTexture hides it.
            NGUITools.SetActive(loading, true);
            WWW www = new WWW(photo);
            yield return www;
            // A failed download falls back to the monster face or the unknown face.
            if (www.error != null)
            {
                Debug.Log(www.error);
                SetFallBackTexture(loading, photoTexture, photoW, photoH, fallBackFace);
            }
            else
            {
                // The downloaded texture is cached in mTex, so later GetPhoto calls skip the
                // download.
                mTex = www.texture;
                if (mTex != null)
                {
    
                    SetTexture(loading, photoTexture, photoW, photoH);
                }
                www.Dispose();
            }
        }
        else
        {
            Debug.Log("Wrong texture for photo: " + photo);
            SetFallBackTexture(loading, photoTexture, photoW, photoH, fallBackFace);
        }
    }
    
    private void SetFallBackTexture(GameObject loading, GameObject photoTexture, int photoW, int photoH, MonsterKind fallBackFace) 
    {
        // Face name is the lower-cased MonsterKind name followed by -monster-icon300, replaced by
        // UnknownFace for None.
        string texture = fallBackFace.ToString().ToLower() + "-monster-icon300";
        if(fallBackFace == MonsterKind.None)
        {
            texture = "UnknownFace";
        }
        mTex = PrefabLibrary.GetFace(texture);
        // If the library has no such face, nothing is assigned and the loading indicator is left
        // as it was.
        if (mTex != null) 
        {
            SetTexture(loading, photoTexture, photoW, photoH);
        }
    }
    
    private void SetTexture(GameObject loading, GameObject photoTexture, int photoW, int photoH)
    {
        float w = mTex.width;
        float h = mTex.height;
        // Fits the texture into the box by its longer side and keeps the aspect ratio. A 200x100
        // texture in a 100x100 box becomes 100x50, and a 100x200 one becomes 50x100. A square
        // texture takes the else branch and is sized by photoH.
        if(w/h > 1f) 
        {
            h *= photoW/w;
            w = photoW;
        }
        else 
        {
            w *= photoH/h;
            h = photoH;
        }

        // Unity's overloaded null check makes this true for a target destroyed while the download
        // was running.
        if (photoTexture != null)
        {
            mTex.wrapMode = TextureWrapMode.Clamp;
            UITexture t = photoTexture.GetComponent<UITexture>();
            if (t != null)
            {
                t.mainTexture = mTex;
                // MakePixelPerfect sets the native size first, and the explicit width and height
                // below then replace it with the fitted size.
                t.MakePixelPerfect();
                t.color = Color.white;
                t.width = (int) w;
                t.height = (int) h;
            }
            MeshRenderer r = photoTexture.GetComponent<MeshRenderer>();
            if (r != null)
            {
                r.material.mainTexture = mTex;
            }
        }
        else
        {
            Debug.LogWarning("Texture loaded, but UItexture or Renderer already destroyed");
        }
        // Hides the loading indicator on every SetTexture path, including the destroyed-target
        // one.
        NGUITools.SetActive(loading, false);
    }


    public string GetName()
    {
        // The literal string Null is treated as missing and normalised to empty in the field
        // itself.
        if (string.IsNullOrEmpty(name) || name == "Null")
        {
            name = string.Empty;
        }
        
        string tempName = name;
        // Falls back to the response's name only when the profile's own name is empty, and copies
        // it into name so later calls skip this lookup.
        if (string.IsNullOrEmpty(tempName) && friendInfoResponse != null && !string.IsNullOrEmpty(friendInfoResponse.name) && friendInfoResponse.name != "Null")
        {
            tempName = friendInfoResponse.name;
            name = friendInfoResponse.name;
        }
        return tempName;
    }

    public string GetLastName()
    {
        if (string.IsNullOrEmpty(lastName) || lastName == "Null")
        {
            lastName = string.Empty;
        }
        
        string tempName = lastName;
        if (string.IsNullOrEmpty(tempName) && friendInfoResponse != null && !string.IsNullOrEmpty(friendInfoResponse.lastName) && friendInfoResponse.lastName != "Null")
        {
            tempName = friendInfoResponse.lastName;
            lastName = friendInfoResponse.lastName;
        }
        return tempName;
    }
    
    public string GetFullName()
    {
        // Trim drops the separating space when either part is empty, so name Ann with an empty
        // last name gives Ann.
        return (GetName() + " " + GetLastName()).Trim();
    }
    
    /// <summary>
    /// Builds friendInfoResponse from the profile's own fields when it is missing and fills empty
    /// names in an existing one, so callers can rely on it being non-null afterwards.
    /// </summary>
    public void CheckFriendInfoResponse()
    {
        // для совместимости старых профилей
        if (friendInfoResponse == null)
        {
            friendInfoResponse = new FriendInfoResponse
            {
                name = name,
                lastName = lastName,
                online = online
            };
        }

        if (string.IsNullOrEmpty(friendInfoResponse.name))
        {
            friendInfoResponse.name = name;
        }

        if (string.IsNullOrEmpty(friendInfoResponse.lastName))
        {
            friendInfoResponse.lastName = lastName;
        }
    }
}
