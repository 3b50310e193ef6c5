/// <summary>
/// Signs in with the device id; the server creates an account for a new device.
/// </summary>
public class DeviceAuthRequest : AuthRequest
{
    public string deviceId;
    public string platform;

    public DeviceAuthRequest(string deviceId, string platform)
    {
        this.deviceId = deviceId;
        this.platform = platform;
    }

    public override string url
    {
        get { return "account/deviceAuth"; }
    }
}
