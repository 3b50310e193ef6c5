/// <summary>
/// Asks for the account's wealth balances (a list of WealthResponse).
/// </summary>
public class GetWealthRequest : Request
{
    public override string url
    {
        get { return "wealth/get"; }
    }
}
