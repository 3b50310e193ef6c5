/*
 * Chat input bound to a UIInput: Join starts a once-a-second poll and announces the player, Enter
 * focuses the field, and OnSubmit sends the typed text. Sent and polled messages come back as
 * ChatMsg lists and are added to the text list. roomName holds the language last used for sending,
 * which the poll compares with the current language to rejoin after a change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(UIInput))]
public class CustomChatInput : MonoBehaviour {
    public ChatWindow chatWindow;
    public UITextList textList;
    public string roomName;
    private UIInput mInput;
    private bool mIgnoreNextEnter = false;
    private bool updateChat = true;

    void Start() {
        mInput = GetComponent<UIInput>();
        Utils.Localize(mInput.label, "PressEnterToStartTyping");
        roomName = Localization.language;
    }

    void OnDisable() {
        // The poll loop keeps running while disabled; this flag only pauses its requests.
        updateChat = false;
    }

    void OnEnable() {
        updateChat = true;
    }

    private IEnumerator UpdateChatCoroutine() {
        while (true) {
            yield return new WaitForSeconds(1);
            if (updateChat) {
                // After a language change the player joins the new language's room, whose
                // messages come with the answer.
                if (roomName != Localization.language) {
                    SendChat(Session.IntegrationService.GetMyInfo().name, MsgType.Join);
                    continue;
                }
                Session.IntegrationService.GetChat((List<ChatMsg> msgs) => {
                    foreach(var msg in msgs) {
                        AddMessage(msg);
                    }
                });
            }
        }
    }

    private string LongToDate(long unixDate) {
        var date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // msg.time is milliseconds since the Unix epoch in UTC, shown as local 24-hour time with
        // an AM/PM marker; 0 gives midnight of 1 January 1970 shifted to the local zone.
        var parsedDate = date.AddMilliseconds(unixDate).ToLocalTime();
        return parsedDate.ToString("HH:mm:ss tt");
    }

    private void AddMessage(ChatMsg msg) {
        // Join messages carry the player's name and use the PlayerJoined text; other types are
        // ignored.
        switch (msg.type) {
            case MsgType.MGame:
                textList.Add("[666666][" + LongToDate(msg.time) + "][-] " + msg.text);
                break;
            case MsgType.Msg:
                textList.Add("[666666][" + LongToDate(msg.time) + "][-] " + msg.text);
                break;
            case MsgType.Join:
                textList.Add(Utils.LocalizeFormat("PlayerJoined", msg.text) );
                break;
        }
    }

    void Update() {
        if (Input.GetKeyUp(KeyCode.Return)) {
            // Releasing Enter while the field is unfocused focuses it as one line and maximizes
            // the friend list; this is skipped once after an empty submit.
            if ( !mIgnoreNextEnter && !mInput.isSelected) {
                mInput.label.maxLineCount = 1;
                mInput.isSelected = true;
                if (FriendList.GetInstance() != null) {
                    FriendList.GetInstance().Maximize(false);
                }
            }
            mIgnoreNextEnter = false;
        }
    }

    public void OnSubmit() {
        if (textList != null) {
            // Text that is only NGUI markup counts as empty once symbols are stripped.
            var text = NGUIText.StripSymbols(mInput.value);

            if ( !string.IsNullOrEmpty(text)) {
                SendChat(text, MsgType.Msg);
                mInput.value = string.Empty;
                mInput.isSelected = false;
                mIgnoreNextEnter = false;
            } else {
                // Empty input is not sent, and the next Enter release is ignored once.
                mIgnoreNextEnter = true;
            }
        }
    }

    private void SendChat(string text, MsgType type) {
        // Updating roomName here stops the poll's rejoin branch after one Join.
        roomName = Localization.language;
        chatWindow.PlaySound(ChatWindow.SoundType.Send);
        Session.IntegrationService.SendChat(text, type, (List<ChatMsg> responses) => {
            foreach (var response in responses) {
                AddMessage(response);
            }
        }, roomName);
    }

    public void Join() {
        Debug.Log("Chat join as:" + Session.IntegrationService.GetMyInfo().name);
        // The loop is started on the integration service, so it belongs to that object;
        // ChatWindow.Join keeps it from starting twice.
        Session.IntegrationService.StartCoroutine(UpdateChatCoroutine());
        SendChat(Session.IntegrationService.GetMyInfo().name, MsgType.Join);
    }

    public void Focus() {
        if (mInput != null) {
            mInput.isSelected = true;
        }
    }
}
