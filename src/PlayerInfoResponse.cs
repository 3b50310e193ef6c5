/// <summary>
/// Response shape for the player's rating, league, division, nick and photo, with a multi-line
/// ToString.
/// </summary>
public class PlayerInfoResponse
{
    public long rating;
    public long leagueId;
    public int division;
    public string nick;
    public string photo;
    
    public override string ToString()
    {
        return "Player info response:\nNick: " + nick + "\nRating: " + rating + "\nPhoto: " + photo + "\nLeague: " + leagueId + "\nDivision: " + division + " ";
    }
}
