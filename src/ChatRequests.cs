/*
 * Chat types: GetChatRequest asks chat/get for a room's messages from a given position,
 * SendMessageRequest carries a message with its position, room and type to chat/send, and ChatMsg
 * holds one received message. ChatMsg.GetText turns a message into display text, and only Join
 * messages are rewritten, through the localized PlayerJoined format with the text as its argument.
 */
using System;

internal class GetChatRequest : Request
{
    public int pos;
    public string rmNm;

    public GetChatRequest(int lastPos, string room)
    {
        pos = lastPos;
        rmNm = room;
    }

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "chat/get";
        }
    }

    #endregion
}

public class ChatMsg
{
    public string roomName;
    public int id;
    public string name;
    public long time;
    public string text;
    public MsgType type;

    public string GetText()
    {
        // Every listed case except Join returns the text unchanged, as does the return after the
        // switch, so MsgType values not listed here also show the raw text.
        switch (type)
        {
            case MsgType.Msg:
                return text;
            case MsgType.Join:
                return Utils.LocalizeFormat("PlayerJoined", text);
            case MsgType.MGame:
                return text;
            case MsgType.GArt:
                return text;
            case MsgType.LWin:
                return text;
            case MsgType.CDone:
                return text;
            case MsgType.UUnlock:
                return text;
            case MsgType.SUnlock:
                return text;
            case MsgType.BUnlock:
                return text;
        }
        return text;
    }

    public override string ToString()
    {
        return string.Format("RoomName: {0}, ID: {1}, Name: {2}, Time: {3}, Text: {4}, Type: {5}", roomName, id, name, time, text, type);
    }
}

internal class SendMessageRequest : Request
{
    public int pos;
    public string msg;
    public string rmNm;
    public MsgType type;

    public SendMessageRequest(int pos, string msg, string rmNm, MsgType type)
    {
        this.pos = pos;
        this.msg = msg;
        this.rmNm = rmNm;
        this.type = type;
    }

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "chat/send";
        }
    }

    #endregion
}
