public class W
{
    public string type;
    public int balance;
    public long secondsTillNext;
}
