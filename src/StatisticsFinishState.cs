/// <summary>
/// Which result screen the statistics popup shows.
/// </summary>
public enum StatisticsFinishState
{
    LoseCampaign,
    WinOrLoseSkirmish
}
