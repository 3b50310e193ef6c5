/*
 * Chat panel wrapper: it shows the chat tutorial text on wake, plays send and receive sounds
 * unless the friend list is absent or muted, sizes the friend list to the screen, and joins the
 * chat input only once.
 */
using System;
using UnityEngine;

public class ChatWindow : MonoBehaviour {
    public enum SoundType {
        Send,
        Recieve
    }

    private bool joined;

    public UITextList textList;
    public CustomChatInput chatInput;

    public UILabel ChatLog;

    public int padding = 10;

    public AudioClip sendSound;
    public AudioClip newMessageSound;

    private void Awake() {
        ChatLog.text = Localization.Get("ChatTutorial");
    }

    internal void PlaySound(SoundType soundType) {
        if (FriendList.GetInstance() != null && !FriendList.GetInstance().muted) {
            switch (soundType) {
                case SoundType.Send:
                    SdUtils.PlaySound(sendSound);
                    break;
                case SoundType.Recieve:
                    SdUtils.PlaySound(newMessageSound);
                    break;
                default:
                    // Reached only by an undefined value cast to SoundType.
                    throw new ArgumentOutOfRangeException("soundType");
            }
        }
    }

    internal void Resize() {
        // Screen width in UI units, e.g. 1920 pixels with resizeKoef 1.5 gives 1280.
        int maxWidth = (int) (GuiBase.screenWidth / GuiBase.resizeKoef);

        if (FriendList.GetInstance() != null) {
            FriendList.GetInstance().windowWidth = maxWidth;
        }

        transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    public void Join() {
        // Guard so the polling loop started by CustomChatInput.Join runs only once.
        if ( !joined) {
            chatInput.Join();
            joined = true;
        } else {
            Debug.Log("Already Join chat!");
        }
    }
}
