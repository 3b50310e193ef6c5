/*
 * Tests of the server-backed social features. Each test runs inside a Server using block, so
 * accounts started on device "a" and device "b" share one server for that test only. A test
 * usually has "a" act first (win a level, spend lives, send a gift, post chat) and then starts "b"
 * to check what reaches it, through Host.Run clicks and World.Open lookups or through
 * IntegrationService callbacks followed by a wait. Order matters: after each Accounts.Start, the
 * tests read Session as the state of the account just started.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Two accounts (two device ids) on one server stand-in, started in turn in one test process.</summary>
public class SocialTests
{
	/// <summary>The account of device "a" (Player 1, u1) wins level01: the game reports it as a finished level.</summary>
	static void FirstWins()
	{
		Accounts.Start(device: "a");
		// Singleplayer creates the campaign profile that WinLevel below writes to.
		Host.Run("click Singleplayer");
		// CurrentLevel must be set before WinLevel, since the win is recorded for whatever level
		// is current.
		Session.CurrentLevel = World.Level("level01");
		Session.sessionPlayer.WinLevel();
		// Gives the report time to reach the server before a later account reads it.
		Host.Run("wait 1");
	}

	[Fact]
	public void G1_TheFriendsTheServerKnowsAreInTheMenuPanelAndOnTheWorldMap()
	{
		using (new Server())
		{
			FirstWins();
			Accounts.Start(device: "b");
			// Account "b" already has Player 1 as a friend without any invite, because the server
			// links the two accounts.
			Assert.Equal("Player 1", World.Open<FriendButton>().friendInfo.name);
			Assert.True(Host.Shown("u1"));

			Host.Run("click Singleplayer");
			Session.sessionPlayer.CompleteLevel(World.Level("level01"));
			Session.SaveToServer();
			// Restarting "b" builds the world map from the progress just saved to the server.
			Accounts.Start(true, "b");
			Host.Run("click Singleplayer", "wait 1", "click LevelsButton");
			Assert.Equal("UpgradeScreen", Application.loadedLevelName);
			// Only friends are counted here, so the log says 1, while the dictionary below also
			// holds Player 2's own marker.
			Assert.Contains("trying to add 1 friends on map", Host.Log.ToString());
			// Player 1 stands on the level after the last one finished, as Player 2 does.
			var markers = Object.FindObjectsOfType<FriendButtonUnity>()
				.ToDictionary(marker => marker.friendInfo.name, marker => marker.GetComponentInParent<LevelButtonNewUnity>().levelIndex);
			// ToDictionary throws on a repeated name, so this also proves that each player has
			// exactly one marker.
			Assert.Equal(new Dictionary<string, int> { { "Player 1", 2 }, { "Player 2", 2 } }, markers);
		}
	}

	[Fact]
	public void G1_BackFromTheWorldMapTheMenuStillShowsTheFriendsAndTheChat()
	{
		using (new Server())
		{
			Accounts.Start(device: "a");
			// "a" has no progress and is started only so the server knows it as b's friend.
			Accounts.Start(device: "b");
			Host.Run("click Singleplayer");
			Session.sessionPlayer.CompleteLevel(World.Level("level01"));
			Session.SoftSave();
			Accounts.Start(true, "b");
			Host.Run("click Singleplayer", "wait 1");
			Assert.Equal("UpgradeScreen", Application.loadedLevelName);
			// CloseScreen leaves the UpgradeScreen for the main menu, where the friend entry and
			// the chat button must reappear.
			Host.Run("click CloseScreen", "wait 1");
			Assert.True(Host.Shown("u1") && Host.Shown("JoinChat"));
		}
	}

	[Fact]
	public void G2_AFriendsProfileShowsNameProgressAndLives()
	{
		using (new Server())
		{
			FirstWins();
			Accounts.Start(device: "b");
			Host.Run("click u1");
			var profile = World.Open<FriendProfilePopup>();
			Assert.Equal("Player 1", profile.FriendNameLabel.text);
			// The line after the campaign progress is the lives count. The next test shows that
			// same slot reading 2 after the lives were spent.
			Assert.Equal("Player 1\n\nu1\nHumanCampaign=>1\n5\n\nPlayer 1\n1200\n", profile.StatsLabel.text);
			Assert.True(Host.Shown("SendGiftButton"));
		}
	}

	[Fact]
	public void G2_LivesBackByTheTimerReachTheFriendsProfile()
	{
		using (new Server())
		{
			Accounts.Start(device: "a");
			// Spends every life, so that any lives later shown can only have come from the timer.
			Session.IntegrationService.Consume(WealthType.LIVES, RubySetup.MaxLives, TransactionType.SpendLife);
			// Closed for two life delays: two lives are back at the next start.
			PlayerPrefs.SetString("last_heart_increase", System.DateTime.UtcNow.AddSeconds(-2 * RubySetup.LifeIncomeDelay - 60).Ticks.ToString());
			// The refill is worked out at this restart, from the back-dated timestamp, and is then
			// seen by the server. Two full delays plus 60 s have passed, which gives 2 lives.
			Accounts.Start(true, "a");
			Accounts.Start(device: "b");
			Host.Run("click u1", "wait 1");
			// The progress line is absent because "a" never finished a level.
			Assert.Equal("Player 1\n\nu1\n2\n\nPlayer 1\n1200\n", World.Open<FriendProfilePopup>().StatsLabel.text);
		}
	}

	[Fact]
	public void G3_ALifeSentToAFriendArrivesAtTheirNextPingAndTheNextSendingWaitsForTheTimer()
	{
		using (new Server())
		{
			Accounts.Start(device: "a");
			Accounts.Start(device: "b");
			Host.Run("click u1", "click SendGiftButton", "click Send");
			Assert.NotNull(World.Open<GiftSentPopup>());
			// Within the timer, the button opens the timer popup instead of the send popup.
			Host.Run("click SendGiftButton");
			Assert.Null(World.Open<SendGiftPopup>());
			Assert.NotNull(World.Open<GiftNotSentTimerPopup>());
			// The server refuses a second sending the same day too.
			bool? sent = null;
			// Because sent starts as null, Assert.False also fails if the callback never runs.
			Session.IntegrationService.SendGift(new List<string> { "u1" }, GiftType.Life, ok => sent = ok);
			Host.Run("wait 1");
			Assert.False(sent);

			Accounts.Start(device: "a");
			// The gift arrives when "a" starts again, and it can raise the lives one above
			// MaxLives.
			Assert.Equal(RubySetup.MaxLives + 1, Session.IntegrationService.Get(WealthType.LIVES));
		}
	}

	[Fact]
	public void G4_WithoutFriendsTheGiftPopupInvitesAndTheInvitePopupHandsOnTheCheckedFriends()
	{
		using (new Server())
		{
			Accounts.Start(device: "a");
			// "b" has not been started yet, so "a" has no friend to send gifts to.
			Assert.False(Session.IntegrationService.LoginData.CanGiftsBeSentInGeneral);
			GuiBase.SendGiftPopup(null, Session.IntegrationService.GetMyInfo());
			Host.Run("wait 0.5", "click inviteButton");
			Assert.Contains("Inviting friends:DUA", Host.Log.ToString());

			Accounts.Start(device: "b");
			List<FriendInfo> invited = null;
			// The callback receives the friends that are checked when the button is pressed. No
			// box is clicked here, so u1 is checked from the start.
			GuiBase.ShowFriendActionPanel(Session.IntegrationService.GetFriends(), friends => invited = friends.ToList());
			Host.Run("wait 0.5", "click sendGiftsButton");
			Assert.Equal(new[] { "u1" }, invited.Select(f => f.uid));
		}
	}

	[Fact]
	public void G5_TheServersDailyBonusIsShownAndItsRubiesAreTakenAndReported()
	{
		using (new Server())
		{
			// keepPopups leaves the daily bonus popup open so it can be inspected.
			Accounts.Start(device: "a", keepPopups: true);
			var popup = World.Open<DailyBonusPopup>();
			Assert.Equal("5 [ruby]", popup.RewardLabel.text);
			Assert.Equal(Vector3.one * 1.15f, popup.Days[0].transform.localScale);
			// The rubies are already in the wealth while the popup is still on screen.
			Assert.Equal(5, Session.IntegrationService.Get(WealthType.RUBIES));
			Host.Run("click Close");
			Assert.False(IngamePopup.PopupsShown());

			// Started again the same day: no bonus, and the server holds the rubies as taken.
			Accounts.Start(true, "a", true);
			Assert.False(IngamePopup.PopupsShown());
			// The server's balance shows the bonus moved into RUBIES, with nothing left pending in
			// BONUS_RUBIES.
			var balance = Accounts.ServerWealth();
			Assert.Equal(5, balance["RUBIES"]);
			Assert.Equal(0, balance["BONUS_RUBIES"]);
		}
	}

	[Fact]
	public void G6_ASharePostIsBuiltAndThisBuildsPartnerTakesNone()
	{
		using (new Server())
		{
			Accounts.Start(device: "a", keepPopups: true);
			var popup = World.Open<DailyBonusPopup>();
			// CanShare is false, so the popup hides its share buttons and shows its close buttons
			// instead.
			Assert.False(Session.IntegrationService.CanShare());
			Assert.False(popup.ShareButtons.activeSelf);
			Assert.True(popup.CloseButtons.activeSelf);

			var share = ShareFunctions.GetShareObjectBonus(new BonusResponse { bonusType = BonusType.PER_DAY_CHAINED, rewardType = RewardType.RUBIES, amount = 5, day = 2 });
			Assert.Equal(ShareActionTypes.BonusDaily, share.type);
			Assert.Equal("5 RUBIES", share.GetArrData("bonusAmount"));
			// The response's day 2 becomes "3" in the share data, one more than the value passed
			// in.
			Assert.Equal("3", share.GetArrData("day"));
			Assert.EndsWith("/images/wallImages50x50/Bonus/RUBIES.png", share.imageUrl);
			Assert.Equal(IntegrationService.ServerAddress, share.actionHref);
			Assert.StartsWith("?type=steamdefense:bonus&image=http%3a%2f%2f", share.GetOgJson().ToLower());
			popup.Share();
			// With sharing unavailable, Share writes no "Share " log line and opens no popup.
			Assert.DoesNotContain("Share ", Host.Log.ToString());
			Assert.False(IngamePopup.PopupsShown());
		}
	}

	[Fact]
	public void G7_AChatMessageReachesEveryAccountInTheRoomAndAnEmptyOneIsNotSent()
	{
		using (new Server())
		{
			Accounts.Start(device: "a");
			// The first Return opens the input and the second sends "hello all". The last two
			// Returns act on empty input.
			Host.Run("click JoinChat", "wait 2", "key Return", "type hello all", "key Return", "key Return", "key Return", "wait 2");
			Accounts.Start(device: "b");
			Host.Run("click JoinChat", "wait 2");
			var lines = World.Open<ChatWindow>().textList.GetComponent<UILabel>().text.Split('\n');
			// An empty message sent by the later Returns would show up in this count.
			Assert.Equal(3, lines.Length);
			Assert.Equal("Player 1 joined the chat", lines[0]);
			// EndsWith skips the sender prefix, whose markup closes with the NGUI "[-]" tag.
			Assert.EndsWith("[-] hello all", lines[1]);
		}
	}

	[Fact]
	public void G7_AMessageSentWhileThePollIsOnItsWayShowsOnce()
	{
		using (new Server())
		{
			Accounts.Start(device: "a");
			var read = new List<ChatMsg>();
			Session.IntegrationService.SendChat("hello", MsgType.Msg, read.AddRange, "English");
			// The pause lets the send go out before the poll starts, so both are in flight
			// together.
			System.Threading.Thread.Sleep(200);
			Session.IntegrationService.GetChat(read.AddRange);
			Host.Run("wait 0.5");
			// Both callbacks add to the same list, so a message returned by both the send and the
			// poll would count twice.
			Assert.Single(read);
		}
	}

	[Fact]
	public void G8_AFinishedLevelAndAnUnlockedStatReachTheServer()
	{
		using (new Server())
		{
			FirstWins();
			// A loss of the next level keeps the last level reached.
			Session.IntegrationService.UpdateLastLevel(2, Campaign.HumanCampaign, false);
			bool stat = false;
			Session.IntegrationService.Send(new UnlockAchievementRequest("first_win"), request => stat = true);
			Host.Run("wait 1");
			Assert.True(stat);

			Accounts.Start(device: "b");
			FriendInfoResponse info = null;
			// Index 0 is the only friend of "b", which is Player 1.
			Session.IntegrationService.GetFriendInfoResponse(Session.IntegrationService.GetFriends()[0], response => info = response);
			Host.Run("wait 1");
			Assert.Equal(1, info.campaigns.levels[Campaign.HumanCampaign].lastLevel);
		}
	}
}
