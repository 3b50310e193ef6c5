using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Locked campaigns and levels and resetting the campaign.</summary>
public class CampaignTests
{
	/// <summary>The shown map's button for the level of that index.</summary>
	static LevelButtonNewUnity Button(int index)
	{
		return EngineHost.SceneObjects.Select(go => go.GetComponent<LevelButtonNewUnity>()).First(b => b != null && b.levelIndex == index);
	}

	[Fact]
	public void C4_ALockedLevelOrCampaignStaysLockedUntilItsRequirementsAreMet()
	{
		var player = World.UpgradeScreen();
		Host.Run("click LevelsButton");
		// level01 won: level02 shows its number, level03 is locked and shows none.
		Assert.True(Button(2).levelLabel.gameObject.activeSelf);
		Assert.False(Button(3).levelLabel.gameObject.activeSelf);

		// Winning level02 opens level03 on the map the victory leads back to.
		player.CompleteLevel(World.Level("level02"));
		Session.LoadScene("UpgradeScreen");
		Host.Run("wait 1", "click LevelsButton");
		Assert.True(Button(3).levelLabel.gameObject.activeSelf);

		// A campaign that asks for VIP: Play opens its unlock popup, and closing it while locked opens nothing.
		var human = CampaignSetup.Campaigns[Campaign.HumanCampaign];
		human.NeededVip = true;
		try
		{
			Host.Run("click PlayButton");
			Assert.Contains("NeedVip", World.Open<CampaignUnlockPopup>().transform.Find("Requirements").GetComponent<UILabel>().text);
			Host.Run("click Close");
			Assert.Null(World.Open<CampaignUnlockPopup>());
			Assert.Null(World.Open<DifficultySelectorPopupNew>());

			// With VIP, closing the popup goes on to the level.
			Host.Run("click PlayButton");
			Session.IntegrationService.GiveEnchant(WealthType.PREMIUM_ACCOUNT);
			Host.Run("click Close");
			Assert.Equal("level03", World.Open<DifficultySelectorPopupNew>().currentLevel.Name);
		}
		finally
		{
			human.NeededVip = false;
		}
	}

	[Fact]
	public void C6_ResettingTheCampaignKeepsTheProfileAndStartsItsLevelsAnew()
	{
		var player = World.UpgradeScreen();
		player.SetCurrentHeroLevel(3);
		Host.Run("click CloseScreen", "wait 20");
		MainMenu.GetInstance().SetState(MainMenu.MainMenuState.ResetCampaign);
		Host.Run("wait 1");

		var level01 = World.Level("level01");
		var saved = SessionPlayer.LoadProgressRaw("");
		Assert.Same(player, Session.sessionPlayer);
		Assert.False(player.IsLevelCompleted(level01));
		Assert.False(saved.IsLevelCompleted(level01));
		Assert.Equal(3, saved.CurrentHeroLevel);
		// The campaign starts again at its first level.
		Assert.Equal("level01", World.Open<DifficultySelectorPopupNew>().currentLevel.Name);
	}
}
