/// <summary>
/// A request that signs the player in; the server answers with LoginData.
/// </summary>
public abstract class AuthRequest : Request
{
    public string email;
}
