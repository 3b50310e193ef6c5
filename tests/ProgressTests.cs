using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Progression: skills, experience, level rewards and artifacts.</summary>
public class ProgressTests : System.IDisposable
{
	// The setup's one artifact kind works by being owned and has no slot: the artifact tests add a
	// kind that is worn in a slot of three places, sharpens once and can be sold.
	static readonly ArtifactKind Worn = (ArtifactKind)100;
	static readonly ArtifactSlot Place = (ArtifactSlot)100;

	static ArtifactsConfig AddWornKind()
	{
		var config = new ArtifactsConfig { Race = Race.Human, Slot = Place, MaxArtifactLevel = 2, BuyPriceGold = 1000, UpgradeCostGold = 300 };
		ArtifactsSetup.Artifacts[Worn] = config;
		return config;
	}

	public void Dispose()
	{
		ArtifactsSetup.Artifacts.Remove(Worn);
	}

	/// <summary>From the UpgradeScreen, Play and the difficulty popup's play button load the next level.</summary>
	static PlayerClass PlayNextLevel(string difficulty = "normalButton")
	{
		Host.Run("click LevelsButton", "click PlayButton", "click " + difficulty, "click playButton", "wait 2");
		Assert.Equal(Session.CurrentLevel.Scene, Application.loadedLevelName);
		return The.Players.Local;
	}

	/// <summary>The hero spell cast on the map.</summary>
	static Monster SpawnHero(PlayerClass local)
	{
		HeroTests.Tap("SpawnHero", -4);
		Assert.True(Monster.IsAlive(local.Hero));
		return local.Hero;
	}

	static void Kill(MonsterKind kind, PlayerClass killer, int level = 1)
	{
		var node = Object.FindObjectOfType<Slot>().GetComponent<Node>();
		var enemy = The.gameLogic.AddMonster(The.Players.Computer, kind, node, null, false, level);
		enemy.attackable.Hit(1000000, DamageEffect.None, null, killer);
		Host.Run("wait 0.5");
		Assert.False(enemy.IsAlive());
	}

	[Fact]
	public void E4_SkillPointsAreSpentOnTheSkillsTabAndTheHeroFollowsThem()
	{
		var player = World.UpgradeScreen();
		player.AddExpUsingWisdom(ExpSetup.ExpForLevel.GetIntValue(3));
		Assert.Equal(2, player.CurrentSkillPoints);
		float shots = player.GetSkillValue(SkillKind.ShotPerMinute), energy = player.GetSkillValue(SkillKind.MaxEnergy);
		var badge = World.Open<TopMenu>().freeSkillPoints;

		Host.Run("click SkillsButton", "click ShotPerMinute");
		Assert.Equal(1, player.CurrentSkillPoints);
		Assert.Equal("1", badge.text);
		// The skill pick panel spends the other point; with none left a skill stays as it is.
		GuiBase.OpenSkillPickPopup();
		Host.Run("click MaxEnergy", "click ReloadSpeed", "click Close");
		Assert.Equal(0, player.CurrentSkillPoints);
		var saved = SessionPlayer.LoadProgressRaw("").CurrentHeroSkillLevel;
		Assert.Equal(new[] { 1, 1 }, new[] { saved[SkillKind.ShotPerMinute].GetValue(), saved[SkillKind.MaxEnergy].GetValue() });
		Assert.False(saved.ContainsKey(SkillKind.ReloadSpeed));

		// In the next level the hero shoots faster and holds more energy.
		var hero = SpawnHero(PlayNextLevel());
		Assert.True(player.GetSkillValue(SkillKind.ShotPerMinute) > shots);
		var shot = hero.SpellContainer.Get(SpellKind.SteamShot).config;
		Assert.Equal(60f / player.GetSkillValue(SkillKind.ShotPerMinute), shot.CooldownDelay + shot.CastTime, 3);
		Assert.True(player.GetSkillValue(SkillKind.MaxEnergy) > energy);
		Assert.Equal(player.GetSkillValue(SkillKind.MaxEnergy), hero.attackable.config.MaxEnergy, 3);
	}

	[Fact]
	public void E5_KillsAndAFirstWinGiveExperienceAndTheHeroLevelsUpWithASkillPoint()
	{
		var player = World.UpgradeScreen();
		var hero = player.HeroMonster;
		var local = PlayNextLevel();
		Kill(MonsterKind.Scorpion, local);
		Assert.Equal(0, player.Experience[hero].GetValue());
		var heroUnit = SpawnHero(local);
		Kill(MonsterKind.Scorpion, local);
		// The first levels' monsters, as level01's DeathBalls at level -10, give as much.
		Kill(MonsterKind.DeathBall, local, -10);
		int exp = 2 * ExpSetup.RewardForKillMonster[MonsterKind.Scorpion].GetIntValue(1);
		Assert.Equal(exp, player.Experience[hero].GetValue());
		Assert.Equal(1, player.CurrentHeroLevel);
		var bar = BottomPanel.GetInstance().ExpBar;
		Assert.Equal((float)exp / ExpSetup.ExpForLevel.GetIntValue(2), bar.bar.fillAmount, 3);

		// The first win at Normal pays the level's experience for two stars: level 2, one skill point.
		var level = Session.CurrentLevel;
		int once = ExpSetup.ExpRewardForMissionOnce[level.Campaign].GetIntValue(level.Index, DifficultyLevel.Normal);
		heroUnit.attackable.Hit(300, DamageEffect.None, null, The.Players.Computer);
		Assert.True(heroUnit.attackable.HP < heroUnit.attackable.MaxHP);
		The.gameLogic.Win();
		// The level-up heals the hero.
		Assert.Equal(heroUnit.attackable.MaxHP, heroUnit.attackable.HP);
		Assert.Equal(exp + 2 * once, player.Experience[hero].GetValue());
		Assert.Equal(2, player.CurrentHeroLevel);
		Assert.Equal(1, player.CurrentSkillPoints);
		Assert.Equal("2", bar.levelLabel.text);

		// The campaign bar shows the total against the start of the next level.
		var campaignBar = new GameObject("CampaignBar").AddComponent<CampaignBarSmall>();
		foreach (var field in typeof(CampaignBarSmall).GetFields().Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
			field.SetValue(campaignBar, new GameObject(field.Name).AddComponent(field.FieldType));
		campaignBar.SetCampaign(level.Campaign, SessionPlayer.CreateDefaultSave(level.Campaign));
		Assert.Equal("0/" + ExpSetup.ExpForLevel.GetIntValue(2) + " [AAAAAA]Xp[-]", campaignBar.ExpCur.text);
		campaignBar.SetCampaign(level.Campaign, player);
		Assert.Equal((exp + 2 * once) + "/" + ExpSetup.ExpForLevel.GetIntValue(3) + " [AAAAAA]Xp[-]", campaignBar.ExpCur.text);
		Assert.Equal("1", campaignBar.Skills.text);
	}

	/// <summary>The level's win as GameLogic's CheckWin gives it; Continue goes on to the UpgradeScreen.</summary>
	static void Win()
	{
		The.gameLogic.Win();
		Host.Run("wait 3", "click Continue", "wait 2");
		Assert.Equal("UpgradeScreen", Application.loadedLevelName);
	}

	/// <summary>The map's level button opens the difficulty popup; its play button loads the level.</summary>
	static void Replay(LevelConfig level, string difficulty)
	{
		GuiBase.ShowDifficultySelectorOrLoadLevel(level);
		Host.Run("click " + difficulty, "click playButton", "wait 2");
		Assert.Equal(level.Scene, Application.loadedLevelName);
	}

	[Fact]
	public void E6_WinsPayGoldOnceAndOnEveryWinByDifficultyAndKillsDropGoldUpToTheLimit()
	{
		var player = World.UpgradeScreen();
		int gold = player.CurrentGold, stars = player.GetTotalStarsEarnedAndBought(Campaign.HumanCampaign);
		var local = PlayNextLevel();
		var level = Session.CurrentLevel;
		// Elves drop 500 gold one time in five; the level's limit cuts the drop that reaches it and stops the rest.
		gold += level.GetGoldDropLimit(DifficultyLevel.Normal);
		for (int i = 0; i < 200 && player.CurrentGold < gold; i++)
			Kill(MonsterKind.Elf, local);
		for (int i = 0; i < 10; i++)
			Kill(MonsterKind.Elf, local);
		Assert.Equal(gold, player.CurrentGold);

		// A first win at Normal: the every-win gold and the once gold for each of its two stars.
		Win();
		gold += level.GetWinGoldEveryWin(DifficultyLevel.Normal) + 2 * level.GetWinGoldOnce(DifficultyLevel.Normal);
		Assert.Equal(gold, player.CurrentGold);
		Assert.Equal(stars + 2, player.GetTotalStarsEarnedAndBought(Campaign.HumanCampaign));

		// At Hard the third star pays once more; a repeat at Normal pays only the every-win gold.
		Replay(level, "hardButton");
		Win();
		gold += level.GetWinGoldEveryWin(DifficultyLevel.Hard) + level.GetWinGoldOnce(DifficultyLevel.Hard);
		Assert.Equal(gold, player.CurrentGold);
		Replay(level, "normalButton");
		Win();
		gold += level.GetWinGoldEveryWin(DifficultyLevel.Normal);
		Assert.Equal(gold, player.CurrentGold);
		Assert.Equal(DifficultyLevel.Hard, player.CompletedLevels[level.Name]);
		Assert.Equal(stars + 3, player.GetTotalStarsEarnedAndBought(Campaign.HumanCampaign));
		Assert.Equal(3, player.LevelWins[level.Name]);
		Assert.Equal(gold, SessionPlayer.LoadProgressRaw("").CurrentGold);
	}

	[Fact]
	public void E7_ShopArtifactsAreCollectedIntoFreePlacesMovedAndAFullSlotOpensTheSlotPopup()
	{
		var player = World.UpgradeScreen();
		var offer = new ArtifactInShop { ArtifactKind = Worn, Config = AddWornKind() };
		player.AddGold(4 * offer.GetPrice());
		var bought = new System.Collections.Generic.List<Artifact>();
		for (int i = 0; i < 3; i++)
		{
			var shop = new GameObject("Shop").AddComponent<ArtifactShopItemSlot>();
			shop.SetArtifact(offer);
			Host.Run("click " + Worn, "click Buy", "click Close");
			bought.Add(player.Artifacts.Values.Last());
			Assert.Equal(i, bought[i].positionInSlot);
			Assert.Equal(Place, bought[i].slot);
		}
		Assert.Equal(bought, player.GetWorkingArtifacts());
		Assert.Equal(offer.GetPrice(), player.CurrentGold);

		// The three places are taken: buying opens the slot popup and costs nothing.
		Assert.Null(offer.ConvertToArtifact(player));
		Assert.NotNull(World.Open<ArtifactSlotBuyPopup>());
		Assert.Equal(offer.GetPrice(), player.CurrentGold);
		Assert.Equal(3, player.Artifacts.Count);

		Host.Run("click Close");

		// Moved onto a taken place, the two artifacts swap.
		player.MoveArtifactToSlotPos(bought[0], Place, 2, true, false);
		Assert.Equal(new[] { 2, 1, 0 }, bought.Select(a => a.positionInSlot));
		// One collected without room waits unworn; equipped from its menu it takes the first place.
		var spare = player.CreateArtifact(Worn, 1);
		player.CollectArtifactRaw(spare, false);
		Assert.DoesNotContain(spare, player.GetWorkingArtifacts());
		GuiBase.ShowArtifactMenuPopup(spare);
		Host.Run("click Equip");
		Assert.Equal(0, spare.positionInSlot);
		Assert.Equal(new[] { spare, bought[1], bought[0] }, player.GetWorkingArtifacts());
		var saved = SessionPlayer.LoadProgressRaw("").Artifacts;
		Assert.Equal(new[] { 0, 1, 2 }, new[] { spare, bought[1], bought[0] }.Select(a => saved[a.Serial].positionInSlot));
	}

	static string Header<T>() where T : IngamePopup
	{
		return World.Open<T>().transform.FindChild("Header").GetComponent<UILabel>().text;
	}

	[Fact]
	public void E7_TheArtifactMenuSharpensRepairsAndSellsForGoldAndRefusesWhatTheArtifactCannot()
	{
		var player = World.UpgradeScreen();
		AddWornKind();
		var art = player.CreateArtifact(Worn, 1);
		Assert.True(player.CollectArtifact(art, ArtifactCollectType.Bought, false));
		var slot = new GameObject("Worn").AddComponent<ArtifactItemSlot>();
		slot.SetArtifact(art);
		int cost = art.GetUpgradeCost();
		player.AddGold(cost - 1 - player.CurrentGold);

		// Sharpening short of gold opens the gold window; with the gold the artifact gains a level.
		Host.Run("click Worn", "click Sharpen", "click Sharpen");
		Assert.NotNull(World.Open<BuyGoldScreenNew>());
		Assert.Equal(1, art.Level.GetValue());
		player.AddGold(1);
		Host.Run("click Close", "click Sharpen", "click Close");
		Assert.Equal(2, art.Level.GetValue());
		Assert.Equal(0, player.CurrentGold);
		// At its top level sharpening only tells so.
		Host.Run("click Worn", "click Sharpen");
		Assert.Equal(Localization.Get("SharpenMax"), Header<ArtifactPopup>());
		Host.Run("click Close");

		// A worn artifact is repaired to full for its gold price.
		art.Durability = 0.25f;
		int repair = art.GetRepairPriceGold();
		player.AddGold(repair);
		Host.Run("click Worn", "click Repair", "click Repair");
		Assert.Equal(1f, art.Durability);
		Assert.Equal(0, player.CurrentGold);

		// Sold, it pays its price and leaves the player and its place.
		int price = art.GetSellPrice(), serial = art.Serial;
		Host.Run("click Worn", "click Sell", "click Sell");
		Assert.Equal(price, player.CurrentGold);
		Assert.False(player.Artifacts.ContainsKey(serial));
		Assert.Empty(player.GetWorkingArtifacts());
		Assert.Null(slot.artifact);
		Assert.False(SessionPlayer.LoadProgressRaw("").Artifacts.ContainsKey(serial));

		// The setup's own artifact cannot be sold.
		var ruby = player.CreateArtifact(ArtifactKind.UltimateRuby, 1);
		player.CollectArtifact(ruby, ArtifactCollectType.Bought, false);
		GuiBase.ShowArtifactMenuPopup(ruby);
		Host.Run("click Sell");
		Assert.Null(World.Open<SellPopup>());
		Assert.Equal(Localization.Get("CannotSell"), Header<ArtifactPopup>());
		Assert.True(player.OwnsArtifact(ruby));
	}
}
