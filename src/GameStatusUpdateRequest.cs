/// <summary>
/// Request carrying a game id, a winner flag and a status. The url embeds the id and urlStatus, so
/// g1 with done gives game/game/g1/done, and the only constructor overwrites the COMPLETE default
/// of status.
/// </summary>
internal class GameStatusUpdateRequest : Request
{
    public string gameId;
    public bool isWinner;
    public string status = "COMPLETE";
    private string urlStatus;

    public GameStatusUpdateRequest(string gameId, bool isWinner, string status, string urlStatus)
    {
        this.gameId = gameId;
        this.isWinner = isWinner;
        this.status = status;
        this.urlStatus = urlStatus;
    }

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "game/game/" + gameId + "/" + urlStatus;
        }
    }

    #endregion
}
