/*
 * Request to integration/duel carrying a uid, a protocol version and the local IP read from
 * Network.player once at construction, plus a response shape holding a success flag.
 */
using UnityEngine;

public class DuelRequest : Request
{
    public string uid;
    public int protocolVersion;
    public string ip;

    public DuelRequest(string uid, int protocolVersion)
    {
        this.uid = uid;
        this.protocolVersion = protocolVersion;
        this.ip = Network.player.ipAddress;
    }

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/duel";
        }
    }

    #endregion
    
    public override string ToString()
    {
        return string.Format("Uid: {0}, Protocol: {1}, IP: {2}", uid, protocolVersion, ip);
    }
}

public class DuelCreateResponse
{
    public bool success;
}
