/// <summary>
/// Starts or resets the human campaign: both profile paths put a campaign save into Session,
/// soft-save it, then let the save open its upgrade screen or next level.
/// </summary>
public class CampaignSelectionScreen {
    private static void CreateProfileWithCampaign(Campaign campaign) {
        JsonHelper.ClearHacking();

        Session.GameType = GameType.Campaign;

        var save = SessionPlayer.CreateDefaultSave(campaign);
        Session.Save = Session.sessionPlayer = save;

        save.SetupForCampaign(campaign);
        save.DifficultyLevel = DifficultyLevel.Insane;
        // Difficulty is forced to Insane and the gold bonus applied before the first soft save.
        save.ApplyGoldBonus();

        Session.SoftSave();

        save.LoadUpgradeScreenOrNextLevel();
    }

    public static void CreateProfileAndSelectCampaign() {
        CreateProfileWithCampaign(Campaign.HumanCampaign);
    }

    public static void StartSingleplayer() {
        Session.StartSingleplayerWithCampaign(Campaign.HumanCampaign);
    }

    public static void ResetCampaign() {
        var campaign = Campaign.HumanCampaign;

        var save = Session.LoadSave(false);
        // With no stored save, nothing happens.
        if (save != null) {
            Session.GameType = GameType.Campaign;
            save.ResetCampaign(campaign);
            save.ChangeCampaign(campaign);
            Session.SoftSave();

            Session.sessionPlayer = save;
            Session.sessionPlayer.LoadUpgradeScreenOrNextLevel();
        }
    }
}
