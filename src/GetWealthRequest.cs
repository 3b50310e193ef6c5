/// <summary>
/// Asks for the account's wealth balances (a list of W).
/// </summary>
public class GetWealthRequest : Request
{
    public override string url
    {
        get { return "wealth/get"; }
    }
}
