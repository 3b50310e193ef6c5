/// <summary>
/// Request to integration/unlockStat carrying a stat name and a value, which defaults to 1 when
/// only the name is given.
/// </summary>
public class UnlockAchievementRequest : Request
{
    public string stat_name;
    public int value;

    #region implemented abstract members of Request

    public override string url
    {
        get
        {
            return "integration/unlockStat";
        }
    }

    #endregion

    public UnlockAchievementRequest(string item, int value = 1)
    {
        this.stat_name = item;
        this.value = value;
    }
}
