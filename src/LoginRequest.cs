/// <summary>
/// Signs in with e-mail and password; the device id moves to that account.
/// </summary>
public class LoginRequest : AuthRequest
{
    public string password;
    public string deviceId;

    public LoginRequest(string email, string password, string deviceId)
    {
        this.email = email;
        this.password = password;
        this.deviceId = deviceId;
    }

    public override string url
    {
        get { return "account/login"; }
    }
}
