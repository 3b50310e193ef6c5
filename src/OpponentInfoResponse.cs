/// <summary>
/// Name, photo and rating of the opponent of a network game.
/// </summary>
public class OpponentInfoResponse
{
    public string name;
    public string photo;
    public int rating;
}
