/// <summary>
/// Maps each listed Campaign to a fixed number from 0 to 5; None and any unlisted value both give
/// 0.
/// </summary>
public static class EnumHelper
{
    public static int CampaignToInt(Campaign c)
    {
        switch (c)
        {
            case Campaign.None: return 0;
            case Campaign.HumanCampaign: return 1;
            case Campaign.NatureCampaign: return 2;
            case Campaign.AliensCampaign: return 3;
            case Campaign.DemoCampaign: return 4;
            case Campaign.Update: return 5;
            default: return 0;
        }
    }
}
