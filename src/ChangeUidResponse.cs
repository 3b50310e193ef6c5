/// <summary>
/// Response shape holding only a success flag for a uid change.
/// </summary>
public class ChangeUidResponse
{
    public bool success;
}
