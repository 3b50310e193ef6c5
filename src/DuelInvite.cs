/// <summary>
/// Payload and request types for the friend duel flow. DuelInvite holds one incoming invite: its
/// id, the sender's uid, nick and photo, a protocol number and a game id. Each parameterless
/// request names one endpoint under integration/duel (invite, deny, start, finish, cancel), and
/// DuelAccept alone also carries a protocol number. None of these types hold logic beyond the url
/// and ToString.
/// </summary>
public class DuelInvite
{
    public long id;
    public string uid;
    public string nick;
    public string photo;
    public int protocol;
    public string gameId;

    public override string ToString()
    {
        // uid is not part of the string, so logged invites show id and nick but not the uid.
        return string.Format("ID: {0}, nick: {1}, photo: {2}, protocol: {3}, gameId: {4}", id, nick, photo, protocol, gameId);
    }
}

/// <summary>
/// Public, unlike the other duel requests in this file, which are internal.
/// </summary>
public class DuelGetInvite : Request
{
    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/duel/invite";
        }
    }

    #endregion
}

internal class DuelAccept : Request
{
    public int protocol;

    public DuelAccept(int protocol)
    {
        this.protocol = protocol;
    }

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/duel/accept";
        }
    }

    #endregion
}

internal class DuelDeny : Request
{
    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/duel/deny";
        }
    }

    #endregion
}

internal class DuelStart : Request
{
    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/duel/start";
        }
    }

    #endregion
}


internal class DuelFinish : Request
{
    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/duel/finish";
        }
    }

    #endregion
}

internal class DuelCancel : Request
{
    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/duel/cancel";
        }
    }

    #endregion
}
