/// <summary>
/// One server wealth entry: a type name that AcceptServerWealthChanges parses into WealthType, a
/// balance and a seconds count.
/// </summary>
public class WealthResponse
{
    public string type;
    public int balance;
    public long secondsTillNext;
}
