/// <summary>
/// Unlinks the device from its account.
/// </summary>
public class LogoutRequest : Request
{
    public string deviceId;

    public LogoutRequest(string deviceId)
    {
        this.deviceId = deviceId;
    }

    public override string url
    {
        get { return "account/logout"; }
    }
}
