/*
 * Tests the shop and wealth against a Server child process. Start clears Unibiller's static
 * delegate fields, resets its purchase flag and starts the game. UpgradeScreen gives a profile a
 * won level01, and HeroPopup empties its rubies and opens a paid hero upgrade. The tests then
 * click through purchases and compare the balances in IntegrationService, the SessionPlayer save
 * and Accounts.ServerWealth. The offer test swaps OfferSetup's private static tables by reflection
 * and removes its entries in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop, purchases, offers and lives against the server stand-in. The store answers
/// unpaid: only a test's own Unibiller.CompleteNextPurchaseForTest lets one purchase complete.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// The game as a new process starts it, in a new data folder or in the one given. A new process has
	/// no store listeners yet, so those of earlier starts in this test process are dropped.
	/// </summary>
	static IntegrationService Start(string data = null)
	{
		// These fields are static and survive each start within this process. Nulling every
		// non-public delegate field keeps handlers from earlier starts from firing beside the new
		// ones.
		foreach (var field in typeof(Unibiller).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
			field.SetValue(null, null);
		// Purchases are cancelled again after every start, until a test sets the flag.
		Unibiller.CompleteNextPurchaseForTest = false;
		if (data != null)
			Environment.SetEnvironmentVariable("PROGRAM_DATA", data);
		// keepData is true only when a folder was passed. With no folder, the start gets a new
		// one.
		Accounts.Start(data != null);
		return Session.IntegrationService;
	}

	/// <summary>A profile that has won level01, started again: Singleplayer goes on to the UpgradeScreen.</summary>
	static SessionPlayer UpgradeScreen()
	{
		Start();
		Host.Run("click Singleplayer", "click Close");
		// The win is uploaded before the restart so that it holds however the save is read.
		Session.LoadSave().CompleteLevel(World.Level("level01"));
		Session.SaveToServer();
		// A start without a folder leaves that folder in PROGRAM_DATA. Reading it back restarts
		// the same profile.
		Start(Environment.GetEnvironmentVariable("PROGRAM_DATA"));
		// A profile with level01 won goes from Singleplayer to the UpgradeScreen.
		Host.Run("click Singleplayer", "wait 1");
		Assert.Equal("UpgradeScreen", Application.loadedLevelName);
		return Session.sessionPlayer;
	}

	/// <summary>The hero's popup after its free first level, with no rubies left: its next level costs gold or rubies.</summary>
	static MonsterKind HeroPopup(SessionPlayer player)
	{
		var service = Session.IntegrationService;
		// Consumes the whole ruby balance, so rubies are 0 from here on.
		service.Consume(WealthType.RUBIES, service.Get(WealthType.RUBIES), TransactionType.SpendRubies);
		// The first Buy takes the hero's free level. After the closes, the popup reopens on a
		// level that costs something.
		Host.Run("click HeroButton", "click Buy", "click Close", "click Close", "click HeroButton");
		Assert.True(player.GetNextMonsterUpgradeCost(player.HeroMonster, player.GetNextUpgradeLevel(player.HeroMonster)) > 0);
		return player.HeroMonster;
	}

	[Fact]
	public void F1_ARubyPackGoesToTheStoreWhichCancelsAndACompletedPurchaseGrantsAndReportsTheRubies()
	{
		using (new Server())
		{
			var player = UpgradeScreen();
			var service = Session.IntegrationService;
			var hero = HeroPopup(player);
			int level = player.GetNextUpgradeLevel(hero);
			Host.Run("click BuyForRubies");
			Assert.NotNull(World.Open<BuyScreenNew>());

			// With the flag off, the store cancels. The log records it, the waiting popup stays
			// open and rubies stay 0.
			Host.Run("click purchase_rubies");
			Assert.Contains("Purchase cancelled: purchase_rubies", Host.Log.ToString());
			Assert.NotNull(World.Open<WaitingRubyPopup>());
			Assert.Equal(0, service.Get(WealthType.RUBIES));

			Unibiller.CompleteNextPurchaseForTest = true;
			Host.Run("click purchase_rubies", "wait 1");
			// Rubies were 0, so after one completed purchase the balance equals one pack's value.
			int pack = IntegrationService.GetItemValue(ItemType.purchase_rubies);
			Assert.True(pack > 0);
			Assert.Equal(pack, service.Get(WealthType.RUBIES));
			Assert.Null(World.Open<WaitingRubyPopup>());
			// No transaction is left unreported, and the server's RUBIES matches the pack.
			Assert.Equal(0, service.GetUnreportedTransactionsCount());
			Assert.Equal(pack, Accounts.ServerWealth()["RUBIES"]);

			// The upgrade that lacked rubies goes through now.
			Host.Run("click BuyForRubies");
			// The second BuyForRubies spends part of the pack and raises the hero's next level by
			// one.
			Assert.Equal(level + 1, player.GetNextUpgradeLevel(hero));
			Assert.True(service.Get(WealthType.RUBIES) < pack);
		}
	}

	[Fact]
	public void F2_PremiumFromTheLivesPopupIsCancelledAndACompletedPurchaseGivesItsBonusAndFreeLevels()
	{
		using (new Server())
		{
			var service = Start();
			// With no lives, Singleplayer opens the lives popup, whose Buy is the premium_account
			// purchase. After the cancel, the difficulty popup stays closed.
			service.Consume(WealthType.LIVES, service.Get(WealthType.LIVES), TransactionType.SpendLife);
			Host.Run("click Singleplayer", "click Buy");
			Assert.Contains("Purchase cancelled: premium_account", Host.Log.ToString());
			Assert.False(service.IsPremiumAccount());
			Assert.Null(World.Open<DifficultySelectorPopupNew>());

			Unibiller.CompleteNextPurchaseForTest = true;
			int rubies = service.Get(WealthType.RUBIES);
			// Escape closes the popup, and the purchase is retried with the completion flag on.
			Host.Run("key Escape", "click Singleplayer", "click Buy");
			Assert.True(service.IsPremiumAccount());
			// Premium adds BonusSetup.PremiumBonusRubies and shows the ruby bonus popup.
			Assert.Equal(rubies + BonusSetup.PremiumBonusRubies, service.Get(WealthType.RUBIES));
			Assert.NotNull(World.Open<BonusPopupRuby>());
			Assert.Equal(0, service.GetUnreportedTransactionsCount());

			// With premium and no lives the level starts, and costs no life.
			Host.Run("click playButton", "wait 1");
			Assert.Equal("level01", Application.loadedLevelName);
			// Lives stay at 0 after the level starts.
			Assert.Equal(0, service.Get(WealthType.LIVES));
		}
	}

	[Fact]
	public void F3_RubiesBuyTheShortGoldAndStarsAtTheCodesRatesAndWithoutRubiesTheRubyShopOpens()
	{
		using (new Server())
		{
			var player = UpgradeScreen();
			var service = Session.IntegrationService;
			var hero = HeroPopup(player);
			int level = player.GetNextUpgradeLevel(hero), cost = player.GetNextMonsterUpgradeCost(hero, level);
			// With no gold, Buy opens the gold window. The small pack with no rubies leads to the
			// ruby shop, and gold stays 0.
			Host.Run("click Buy");
			Assert.NotNull(World.Open<BuyGoldScreenNew>());
			var pack = RubySetup.GoldExchangeRatesDict[GoldPack.Small];
			Host.Run("click Gold" + pack.Gold);
			Assert.NotNull(World.Open<BuyScreenNew>());
			Assert.Equal(0, player.CurrentGold);

			// After granting 100 rubies, the small pack costs pack.Ruby. The pending upgrade then
			// takes its cost, so gold ends at pack.Gold - cost.
			service.Add(WealthType.RUBIES, 100, TransactionType.BonusIncome);
			Host.Run("click Gold" + pack.Gold);
			Assert.Equal(100 - pack.Ruby, service.Get(WealthType.RUBIES));
			// The upgrade that lacked gold goes through with it.
			Assert.Equal(level + 1, player.GetNextUpgradeLevel(hero));
			Assert.Equal(pack.Gold - cost, player.CurrentGold);

			int stars = player.GetTotalStarsEarnedAndBought(player.CurrentCampaign);
			GuiBase.OpenBuyStarsPopup();
			Host.Run("click Stars5");
			Assert.Equal(stars + 5, player.GetTotalStarsEarnedAndBought(player.CurrentCampaign));
			// Five stars cost 5 * StarToRubyRatio rubies on top of the pack already paid.
			Assert.Equal(100 - pack.Ruby - 5 * RubySetup.StarToRubyRatio, service.Get(WealthType.RUBIES));
		}
	}

	[Fact]
	public void F4_AShopArtifactIsBoughtForItsGoldPriceAndShortGoldOpensTheGoldWindow()
	{
		using (new Server())
		{
			var player = UpgradeScreen();
			// The shop slot is built in code with an UltimateRuby offer, so that artifact is
			// offered at its own price.
			var slot = new GameObject("ShopSlot").AddComponent<ArtifactShopItemSlot>();
			var offer = new ArtifactInShop { ArtifactKind = ArtifactKind.UltimateRuby, Config = ArtifactsSetup.Artifacts[ArtifactKind.UltimateRuby] };
			slot.SetArtifact(offer);
			int price = offer.GetPrice(), artifacts = player.Artifacts.Count;
			Assert.True(price > 0);
			// Sets gold to exactly one below the price. The added amount is price - 1 - current
			// gold, which may be negative.
			player.AddGold(price - 1 - player.CurrentGold);
			// One gold short, Buy logs the lack, opens the gold window and grants no artifact.
			Host.Run("click UltimateRuby", "click Buy");
			Assert.NotNull(World.Open<BuyGoldScreenNew>());
			Assert.Contains("no gold for buy", Host.Log.ToString());
			Assert.Equal(artifacts, player.Artifacts.Count);

			// With gold equal to the price, the buy leaves 0 gold, hides the slot and opens the
			// collect popup.
			player.AddGold(1);
			Host.Run("click Buy");
			Assert.Equal(artifacts + 1, player.Artifacts.Count);
			Assert.True(player.HasArtifact(ArtifactKind.UltimateRuby));
			Assert.Equal(0, player.CurrentGold);
			Assert.False(slot.gameObject.activeSelf);
			Assert.NotNull(World.Open<CollectArtifactPopup>());
		}
	}

	[Fact]
	public void F5_NoOfferIsConfiguredTodayAndAShownGoldOfferBuysItsPackForRubies()
	{
		using (new Server())
		{
			var player = UpgradeScreen();
			var service = Session.IntegrationService;
			// The configured tables give this profile no offer at game start.
			Assert.Null(OfferSetup.GetOffer(OfferEvent.GameStart));

			var pack = RubySetup.GoldExchangeRatesDict[GoldPack.Medium];
			// Rubies are set to the medium pack's price exactly, so the buy drains them to 0.
			service.Add(WealthType.RUBIES, pack.Ruby - service.Get(WealthType.RUBIES), TransactionType.BonusIncome);
			int gold = player.CurrentGold;
			GuiBase.ShowSpecialOfferPopup(new OfferSetup.Offer { Id = OfferId.Gold, OfferKind = OfferSetup.OfferKind.Gold, GoldPack = GoldPack.Medium });
			// The header shows the gold less the pack's bonus gold, yet the player receives the
			// full pack.Gold.
			Assert.Equal(pack.Gold - pack.GetBonusGold() + " [gold]", World.Open<SpecialOfferPopup>().Header.text);
			Host.Run("click BuyButton");
			Assert.Equal(0, service.Get(WealthType.RUBIES));
			Assert.Equal(gold + pack.Gold, player.CurrentGold);
			Assert.NotNull(World.Open<SmallItemPopup>());
			// Closing the item popup closes the offer popup as well.
			Host.Run("click Close");
			Assert.Null(World.Open<SpecialOfferPopup>());
		}
	}

	[Fact]
	public void F6_ALevelCostsALifeTheTimerBringsItBackWithNoneTheLivesPopupOpensAndAGiftedLifeArrives()
	{
		using (new Server())
		{
			var service = Start();
			string data = Environment.GetEnvironmentVariable("PROGRAM_DATA"), uid = service.LoginData.uid;
			int delay = RubySetup.LifeIncomeDelay;
			// The life delay is cut to 4 seconds. RubySetup is static, so the value is restored in
			// finally.
			RubySetup.LifeIncomeDelay = 4;
			try
			{
				Host.Run("click Singleplayer", "click playButton", "wait 1");
				Assert.Equal("level01", Application.loadedLevelName);
				Assert.Equal(RubySetup.MaxLives - 1, service.Get(WealthType.LIVES));
				// The 1 second wait, the 3.1 second sleep and the 0.1 second wait together pass
				// the 4 second delay. The life spent on level01 is back, and lives are full again.
				System.Threading.Thread.Sleep(3100);
				Host.Run("wait 0.1");
				Assert.Equal(RubySetup.MaxLives, service.Get(WealthType.LIVES));
			}
			finally
			{
				RubySetup.LifeIncomeDelay = delay;
			}

			service = Start(data);
			// The same profile, restarted with every life spent, gets the lives popup from
			// Singleplayer.
			service.Consume(WealthType.LIVES, RubySetup.MaxLives, TransactionType.SpendLife);
			Host.Run("click Singleplayer");
			Assert.NotNull(World.Open<LifePopup>());

			// Another player sends a life; it arrives with the next ping.
			Start();
			Session.IntegrationService.SendGift(new List<string> { uid }, GiftType.Life);
			Host.Run("wait 1");
			service = Start(data);
			// Restarting the first profile shows exactly the gifted life, which is enough for
			// Singleplayer to reach the difficulty popup.
			Assert.Equal(1, service.Get(WealthType.LIVES));
			Host.Run("click Singleplayer");
			Assert.NotNull(World.Open<DifficultySelectorPopupNew>());
		}
	}

	[Fact]
	public void F7_TheWealthSyncTakesTheServersBonusRubiesAndPremiumAndReportsTheRubies()
	{
		using (new Server())
		{
			var service = Start();
			// A fresh start logs that it restored no transactions.
			Assert.Contains("Transactions restored.False", Host.Log.ToString());
			int rubies = service.Get(WealthType.RUBIES);
			// The server's bonus tool, here a report of the balances it grants.
			var now = DateTime.UtcNow;
			// Reporting 30 BONUS_RUBIES and 1 PREMIUM_ACCOUNT puts these balances on the server
			// for the next sync to find.
			service.Send(new ReportTransactionsRequest(new List<Transaction> {
				new Transaction(WealthType.BONUS_RUBIES, 30, TransactionType.BonusIncome, now),
				new Transaction(WealthType.PREMIUM_ACCOUNT, 1, TransactionType.BonusIncome, now) }));
			// The 21 second wait leaves room for one wealth sync.
			Host.Run("wait 21");
			Assert.Contains("Adding 30 rubies from server", Host.Log.ToString());
			Assert.Equal(rubies + 30, service.Get(WealthType.RUBIES));
			Assert.True(service.IsPremiumAccount());
			var server = Accounts.ServerWealth();
			// The server's bonus drops to 0, and its RUBIES gains the 30, so the client moved the
			// bonus into rubies and reported it.
			Assert.Equal(0, server["BONUS_RUBIES"]);
			Assert.Equal(rubies + 30, server["RUBIES"]);
		}
	}

	[Fact]
	public void F7_OneWealthSyncRunsWhateverTheNumberOfSignIns()
	{
		using (var server = new Server())
		{
			Start();
			// Registering and logging out add sign-ins. Over the next 21 seconds, wealth/get is
			// still served only once more.
			Accounts.Register("f7@example.com", "pass", "pass");
			Host.Run("click Logout", "wait 1");
			int polls = server.Served("wealth/get");
			Host.Run("wait 21");
			Assert.Equal(polls + 1, server.Served("wealth/get"));
		}
	}

	[Fact]
	public void ABoughtUltimateRubyDoublesTheRubiesOfACompletedPurchase()
	{
		using (new Server())
		{
			var service = Start();
			Host.Run("click Singleplayer", "click Close");
			var player = Session.LoadSave();
			// Collects an UltimateRuby artifact of level 1 directly, without any shop.
			player.CollectArtifactRaw(player.CreateArtifact(ArtifactKind.UltimateRuby, 1), false);
			int rubies = service.Get(WealthType.RUBIES);
			Unibiller.CompleteNextPurchaseForTest = true;
			service.PaymentService.Purchase(ItemType.purchase_rubies);
			// The completed purchase grants the pack's value twice.
			Assert.Equal(rubies + 2 * IntegrationService.GetItemValue(ItemType.purchase_rubies), service.Get(WealthType.RUBIES));
		}
	}

	[Fact]
	public void LivesComeBackForTheTimeTheGameWasClosedUpToTheMaximumAndQuittingSchedulesTheFullLivesNotice()
	{
		using (new Server())
		{
			var service = Start();
			string data = Environment.GetEnvironmentVariable("PROGRAM_DATA");
			service.Consume(WealthType.LIVES, RubySetup.MaxLives, TransactionType.SpendLife);
			// Closed for two life delays and a minute: two lives, the third in a minute less than a delay.
			var closed = DateTime.UtcNow.AddSeconds(-2 * RubySetup.LifeIncomeDelay - 60);
			PlayerPrefs.SetString("last_heart_increase", closed.Ticks.ToString());
			PlayerPrefs.Save();
			service = Start(data);
			Assert.Equal(2, service.Get(WealthType.LIVES));
			Assert.InRange(service.GetNextWealthUpdateDelay(WealthType.LIVES), RubySetup.LifeIncomeDelay - 62, RubySetup.LifeIncomeDelay - 55);
			// Quitting schedules the notice of full lives for when the last one comes.
			Host.Run("click Quit", "click Yes");
			// The full-lives notice is due at now + (delay - 60) for the third life, plus one
			// delay for each of the MaxLives - 3 lives after it.
			var full = DateTime.UtcNow.AddSeconds(RubySetup.LifeIncomeDelay - 60 + (RubySetup.MaxLives - 3) * RubySetup.LifeIncomeDelay);
			Assert.Equal("LivesFull", Notifications.Scheduled.Single().title);
			Assert.InRange(Notifications.Scheduled.Single().time, full.AddSeconds(-5), full.AddSeconds(5));

			// A day away restores lives only up to MaxLives.
			PlayerPrefs.SetString("last_heart_increase", DateTime.UtcNow.AddDays(-1).Ticks.ToString());
			PlayerPrefs.Save();
			service = Start(data);
			Assert.Equal(RubySetup.MaxLives, service.Get(WealthType.LIVES));
		}
	}

	[Fact]
	public void OfferSetupPicksEachFittingOfferOnceThenStartsAgainAndOffersNoPremiumToAPremiumAccount()
	{
		using (new Server())
		{
			var service = Start();
			Host.Run("click Singleplayer", "click Close");
			const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
			// The private static Events and OffersDict are read by reflection. The human campaign
			// gets a game start table with Gold and PremiumAccount, each weighted 1. The finally
			// block removes these entries.
			var events = (Dictionary<Campaign, Dictionary<OfferEvent, Dictionary<OfferId, float>>>)typeof(OfferSetup).GetField("Events", flags).GetValue(null);
			var offers = (Dictionary<OfferId, OfferSetup.Offer>)typeof(OfferSetup).GetField("OffersDict", flags).GetValue(null);
			events[Campaign.HumanCampaign] = new Dictionary<OfferEvent, Dictionary<OfferId, float>> {
				{ OfferEvent.GameStart, new Dictionary<OfferId, float> { { OfferId.Gold, 1 }, { OfferId.PremiumAccount, 1 } } } };
			offers[OfferId.Gold] = new OfferSetup.Offer { Id = OfferId.Gold, OfferKind = OfferSetup.OfferKind.Gold };
			offers[OfferId.PremiumAccount] = new OfferSetup.Offer { Id = OfferId.PremiumAccount, OfferKind = OfferSetup.OfferKind.PremiumAccount };
			try
			{
				// Two calls return both offers in either order: each fitting offer is shown once.
				var shown = new[] { OfferSetup.GetOffer(OfferEvent.GameStart).Id, OfferSetup.GetOffer(OfferEvent.GameStart).Id };
				Assert.Equal(new[] { OfferId.PremiumAccount, OfferId.Gold }.OrderBy(id => id), shown.OrderBy(id => id));
				// A third call is not null, because the cycle starts over.
				Assert.NotNull(OfferSetup.GetOffer(OfferEvent.GameStart));
				// LevelLose has no entry in the table, so it yields null.
				Assert.Null(OfferSetup.GetOffer(OfferEvent.LevelLose));

				// Once the account is premium, PremiumAccount no longer fits, and every call gives
				// Gold.
				service.GiveEnchant(WealthType.PREMIUM_ACCOUNT);
				for (int i = 0; i < 3; i++)
					Assert.Equal(OfferId.Gold, OfferSetup.GetOffer(OfferEvent.GameStart).Id);
			}
			finally
			{
				events.Remove(Campaign.HumanCampaign);
				offers.Remove(OfferId.Gold);
				offers.Remove(OfferId.PremiumAccount);
			}
		}
	}
}
