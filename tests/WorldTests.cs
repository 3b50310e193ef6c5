/*
 * Start helpers shared by the menu, world-map and social tests, followed by the tests themselves.
 * Menu starts the host and waits for the main menu. UpgradeScreen builds a profile that has
 * finished level01 and restarts on it. Level looks up a campaign level by name, and Open finds a
 * component on an active object. The WorldTests click through the upgrade screen, the map and the
 * popups, then check the session, the saved profile and the changes in gold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starts of the game for the menu and world-map tests, as a fresh process starts.</summary>
static class World
{
	/// <summary>The game's session as a new process has it; then the start, up to the main menu.</summary>
	public static void Menu(bool newData = true)
	{
		// Host.Start gets the negation of newData, so Menu() passes false and Menu(false) passes
		// true. UpgradeScreen relies on the latter to start again on the profile it has just
		// saved.
		Host.Start(!newData);
		Host.Run("wait 20");
	}

	/// <summary>A new profile that has won level01, started again: Singleplayer continues on the UpgradeScreen.</summary>
	public static SessionPlayer UpgradeScreen()
	{
		Menu();
		Host.Run("click Singleplayer");
		// The progress is completed and soft-saved before the restart, so the restarted start
		// finds level01 already done.
		Session.sessionPlayer.CompleteLevel(Level("level01"));
		Session.SoftSave();
		Menu(false);
		Host.Run("click Singleplayer", "wait 1");
		Assert.Equal("UpgradeScreen", Application.loadedLevelName);
		return Session.sessionPlayer;
	}

	public static LevelConfig Level(string name)
	{
		// First throws when no level has that name, so a wrong name fails the test at this line.
		return CampaignSetup.Campaigns[Campaign.HumanCampaign].Levels.First(l => l.Name == name);
	}

	/// <summary>The shown object carrying a T, or null.</summary>
	public static T Open<T>() where T : Component
	{
		// Inactive objects are skipped, so a closed popup reads as null, which the Assert.Null
		// checks rely on.
		return EngineHost.SceneObjects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}
}

public class WorldTests
{
	[Fact]
	public void SingleplayerWithoutSaveCreatesTheCampaignProfileAndOffersTheFirstLevel()
	{
		World.Menu();
		Host.Run("click Singleplayer");
		Assert.Equal(GameType.Campaign, Session.GameType);
		Assert.Equal(Campaign.HumanCampaign, Session.sessionPlayer.CurrentCampaign);
		Assert.Equal(Campaign.HumanCampaign, SessionPlayer.LoadProgressRaw("").CurrentCampaign);
		// level01 never shows the UpgradeScreen first: the next level's difficulty popup opens.
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("level01", World.Open<DifficultySelectorPopupNew>().currentLevel.Name);
	}

	[Fact]
	public void UpgradeScreenPlayOpensTheNextLevelAndCloseReturnsToTheMenu()
	{
		World.UpgradeScreen();
		// PlayButton is not shown until LevelsButton has opened the map.
		Assert.False(Host.Shown("PlayButton"));
		Host.Run("click LevelsButton", "click PlayButton");
		Assert.Equal("level02", World.Open<DifficultySelectorPopupNew>().currentLevel.Name);
		Host.Run("click Close", "click CloseScreen");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TappingAFinishedLevelOnTheMapOpensItsDifficultyPopupAndAFriendsMarkerItsGiftPopup()
	{
		using (new Server())
		{
			// Player 1 has won level01 and spent a life, so their marker stands on level02 and takes a life.
			Accounts.Start(device: "a");
			Host.Run("click Singleplayer");
			Session.CurrentLevel = World.Level("level01");
			Session.sessionPlayer.WinLevel();
			Session.IntegrationService.Consume(WealthType.LIVES, 1, TransactionType.SpendLife);
			Session.IntegrationService.SaveCurrentState();
			Host.Run("wait 1");
			// Inside the same Server block, this starts a new profile that sees Player 1 as a
			// friend.
			World.UpgradeScreen();
			// LevelButton1-1 is the map's button for level01, as the popup's level name confirms.
			Host.Run("click LevelsButton", "wait 1", "click LevelButton1-1");
			Assert.Equal("level01", World.Open<DifficultySelectorPopupNew>().currentLevel.Name);
			Host.Run("click Close", "click MapFriend(Clone)");
			Assert.NotNull(World.Open<SendGiftPopup>());
		}
	}

	[Fact]
	public void DifficultyPlayLoadsTheLevelAtTheChosenDifficultyAndNoLivesOpenTheLivesPopup()
	{
		var player = World.UpgradeScreen();
		// With zero lives, PlayButton opens the lives popup in place of the difficulty popup.
		Session.IntegrationService.Set(WealthType.LIVES, 0);
		Host.Run("click LevelsButton", "click PlayButton");
		Assert.NotNull(World.Open<LifePopup>());
		Assert.Null(World.Open<DifficultySelectorPopupNew>());

		// Lives back: closing the lives popup goes on to the difficulty popup.
		Session.IntegrationService.Set(WealthType.LIVES, RubySetup.MaxLives);
		Host.Run("click Close");
		Host.Run("click hardButton", "click playButton");
		// The chosen difficulty is stored on the profile, and level02 is queued as the scene to
		// load.
		Assert.Equal(DifficultyLevel.Hard, player.DifficultyLevel);
		Assert.Equal("level02", Session.CurrentLevel.Name);
		Assert.Equal("level02", Session.SceneToLoad);
	}

	[Fact]
	public void UnlockingASpellCostsItsPrice()
	{
		var player = World.UpgradeScreen();
		// Gold and cost are read before the purchase, so the drop in gold can be compared with the
		// cost.
		int gold = player.CurrentGold, cost = player.GetNextSpellUpgradeCost(SpellKind.TeleportHero);
		Assert.False(player.IsUnlocked(SpellKind.TeleportHero));
		Host.Run("click TeleportHero", "click Buy");
		Assert.True(player.IsUnlocked(SpellKind.TeleportHero));
		Assert.Equal(gold - cost, player.CurrentGold);
	}

	[Fact]
	public void TheSpellAndHeroPopupsShowTheSpellsStats()
	{
		World.UpgradeScreen();
		Host.Run("click TeleportHero");
		// FindChild gives null when there is no Stats child, and GetComponent on it then fails the
		// test.
		Assert.Contains("Cooldown: 30 s", World.Open<SmallSpellPopup>().transform.FindChild("Stats").GetComponent<UILabel>().text);
		Host.Run("click Close", "click HeroButton");
		Assert.Contains("SteamShot", World.Open<SmallUnitPopup>().transform.FindChild("Stats").GetComponent<UILabel>().text);
	}

	[Fact]
	public void UpgradingABuildingCostsItsPrice()
	{
		var player = World.UpgradeScreen();
		int gold = player.CurrentGold, level = player.GetBuildingUnlockedLevel(BuildingKind.AntiGroundSingle);
		int cost = player.GetNextBuildingUpgradeCost(BuildingKind.AntiGroundSingle, level + 1);
		Host.Run("click BuildingsButton", "click AntiGroundSingle", "click Buy");
		Assert.Equal(level + 1, player.GetBuildingUnlockedLevel(BuildingKind.AntiGroundSingle));
		Assert.Equal(gold - cost, player.CurrentGold);
	}

	[Fact]
	public void UpgradingTheHeroCostsItsPriceAndIsRefusedWithTooLittleGold()
	{
		var player = World.UpgradeScreen();
		var hero = player.HeroMonster;
		Host.Run("click HeroButton", "click Buy", "click Close", "click Close");
		// The level is read after the first purchase made by the clicks above.
		int level = player.GetNextUpgradeLevel(hero) - 1, cost = player.GetNextMonsterUpgradeCost(hero, level + 1);
		Assert.True(cost > 0);
		// AddGold adds the difference, which leaves one short of the cost. For example, with 300
		// gold and a cost of 250, it adds -51, leaving 249.
		player.AddGold(cost - 1 - player.CurrentGold);

		Host.Run("click HeroButton", "click Buy");
		// The level is unchanged and the gold shop opens instead of the purchase.
		Assert.Equal(level + 1, player.GetNextUpgradeLevel(hero));
		Assert.NotNull(World.Open<BuyGoldScreenNew>());

		player.AddGold(1);
		// With the cost now exactly covered, Buy goes through and leaves no gold.
		Host.Run("click Buy");
		Assert.Equal(level + 2, player.GetNextUpgradeLevel(hero));
		Assert.Equal(0, player.CurrentGold);
	}
}
