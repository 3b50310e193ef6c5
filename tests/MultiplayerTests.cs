using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Multiplayer: skirmish, versus screen, leagues, duels and the network match.</summary>
public class MultiplayerTests
{
	static string Label(string name)
	{
		var go = EngineHost.SceneObjects.FirstOrDefault(o => o.activeInHierarchy && o.name == name && o.GetComponentInChildren<UILabel>() != null);
		return go != null ? go.GetComponentInChildren<UILabel>().text : null;
	}

	/// <summary>Skirmish popup: Human against Nature (random, Human, Nature) on Hard, map Small.</summary>
	static void StartSkirmish()
	{
		Host.Start();
		Host.Run("click Skirmish", "click ComputerRace", "click ComputerRace", "click NextDifficulty");
		Assert.Equal("Nature", Label("ComputerRace"));
		Assert.Equal("Hard", Label("DifficultyName"));
		Host.Run("click Small");
	}

	[Fact]
	public void H1_ASkirmishWithTheChosenSidesIsPlayedByTheComputerUntilItSurrenders()
	{
		StartSkirmish();
		Host.Run("wait 4");
		Assert.Equal("Small", Application.loadedLevelName);
		Assert.Equal(GameType.Skirmish, Session.GameType);
		var computer = The.Players.Computer;
		Assert.Equal(PlayerControl.Computer, computer.Control);
		Assert.Equal(Race.Nature, computer.Race);
		Assert.Equal(Race.Human, The.Players.Local.Race);
		Assert.Equal(DifficultyLevel.Hard, The.Players.Local.sessionPlayer.DifficultyLevel);
		// The computer researches what it can field, builds it, and its units cost base HP at the finish.
		Host.RunUntil(() => computer.GetResearchedMonsters().Count > 0, 5);
		Host.RunUntil(() => The.gameLogic.HP < 20, 30);
		// With its wood spent, no army and the weaker economy it gives up: a win for the player.
		Host.RunUntil(() => The.gameLogic.GameEnded, 60);
		Assert.Equal("Victory", Label("Header"));
		Host.Run("click Close", "wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void H1_WithATowerBuiltAComputerThatCanNeverActAgainStillGivesUp()
	{
		Host.Start();
		Host.Run("click Skirmish", "click ComputerRace", "click ComputerRace", "click Small", "wait 4");
		Host.Run("click Slot", "click BuildAntiGroundSingle", "click BuildAntiGroundSingle");
		Host.RunUntil(() => The.gameLogic.GameEnded, 120);
		Assert.Equal("Victory", Label("Header"));
	}

	[Fact]
	public void H1_AUnitTheOtherSideLostIsReusedForThePlayerWithItsHealthBar()
	{
		Host.Start();
		Host.Run("click Skirmish", "click ComputerRace", "click Small", "wait 4");
		var computer = The.Players.Computer;
		Host.RunUntil(() => computer.GetResearchedMonsters().Count > 0, 5);
		var kind = computer.GetResearchedMonsters().First();
		var lost = The.gameLogic.AddMonster(computer, kind);
		// At the finish a unit is hidden, to be handed out again.
		The.gameLogic.OnDamage(lost);
		Host.Run("wait 1");
		var unit = The.gameLogic.AddMonster(The.Players.Local, kind);
		Assert.Same(lost, unit);
		Host.Run("wait 1");
		Assert.Contains(EngineHost.SceneObjects, bar => bar.name == unit.name + " Green");
	}

	[Fact]
	public void H1_TheComputersUnitsAtTheFinishLoseTheSkirmish()
	{
		StartSkirmish();
		Host.Run("wait 4");
		The.gameLogic.HP = 1;
		Host.RunUntil(() => The.gameLogic.GameEnded, 30);
		Assert.Equal("Defeat", Label("Header"));
	}

	[Fact]
	public void H1_ASkirmishAsNatureStartsTheMatchsInterface()
	{
		Host.Start();
		Host.Run("click Skirmish", "click PlayerRace", "click ComputerRace", "click Small", "wait 4");
		Assert.Equal(Race.Nature, The.Players.Local.Race);
		Assert.Equal(Race.Human, The.Players.Computer.Race);
		Assert.True(Host.Shown("ChangeSpeed"));
		Assert.DoesNotContain("KeyNotFoundException", Host.Log.ToString());
	}

	[Fact]
	public void H4_TheVersusScreenShowsBothSidesThenLoadsTheMap()
	{
		StartSkirmish();
		Assert.Equal("LoadingVersus", Application.loadedLevelName);
		var versus = UnityEngine.Object.FindObjectOfType<VersusScreen>();
		Assert.False(string.IsNullOrEmpty(versus.LeftPersName.text));
		Assert.False(string.IsNullOrEmpty(versus.RightPersName.text));
		Assert.NotEqual(versus.LeftPersName.text, versus.RightPersName.text);
		// Without the opponent's info the right card shows the enemy hero's name.
		Assert.Equal(versus.RightPersName.text, versus.RightPlayer.transform.FindChild("Name").GetComponent<UILabel>().text);
		Assert.False(versus.LoadingProgress.gameObject.activeSelf);
		// One second to the animation, two more to the loading bar, then the load.
		bool barShown = false;
		for (int i = 0; i < 50 && Application.loadedLevelName == "LoadingVersus"; i++)
		{
			Host.Run("wait 0.1");
			barShown |= versus != null && versus.LoadingProgress.gameObject.activeSelf;
		}
		Assert.True(barShown);
		Assert.Equal("Small", Application.loadedLevelName);
	}

	[Fact]
	public void H5_TheLeaguesPopupShowsTheRatingLeagueAndDivisionFromTheServer()
	{
		using (new Server())
		{
			Accounts.Start();
			Host.Run("click Leagues", "wait 1");
			Assert.Equal("Rating: 1200", Label("Rating"));
			Assert.Equal("League: 0", Label("League"));
			Assert.Equal("Division: 3", Label("Division"));
		}
	}

	/// <summary>Frames until done, each half second of game time also letting real time pass for the server's answers.</summary>
	static void Until(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f)
		{
			Host.Run("wait 0.5");
			System.Threading.Thread.Sleep(20);
		}
		Assert.True(done());
	}

	/// <summary>The friend's device signs in first; then the challenger's, who sees it among its friends and challenges it.</summary>
	static string ChallengeAndWait()
	{
		Session.MessageBoxes.Clear();
		Environment.SetEnvironmentVariable("PROGRAM_NETWORK_PORT", Server.FreePort().ToString());
		Accounts.Start(device: "duel-friend");
		Accounts.Start(device: "duel-challenger");
		var friend = Session.IntegrationService.GetFriends().Single();
		Host.Run("click Duel " + friend.name);
		Until(() => EngineHost.Drawn.Contains("label: Waiting for " + friend.name), 5);
		return friend.name;
	}

	/// <summary>The challenge waits, and the friend's next ping brings the invite.</summary>
	static void Challenge()
	{
		ChallengeAndWait();
		Accounts.Start(device: "duel-friend");
		Until(() => EngineHost.Drawn.Contains("button: Accept"), 30);
		Assert.Contains(EngineHost.Drawn, line => line.EndsWith("invites you to a duel"));
	}

	[Fact]
	public void H3_AFriendWhoDeniesTheDuelHasTheChallengerToldAndTheNextDuelIsTheFriendsGame()
	{
		using (new Server())
		{
			Challenge();
			Host.Run("click Deny", "wait 1");
			Assert.DoesNotContain("button: Accept", EngineHost.Drawn);
			Accounts.Start(device: "duel-challenger");
			Until(() => EngineHost.Drawn.Contains("label: DuelDenied"), 30);
			Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
			Host.Run("click OK");
			Assert.Empty(Session.MessageBoxes);
			// A second challenge, accepted: the friend's pings keep to it, not to the denied one.
			Host.Run("click Duel " + Session.IntegrationService.GetFriends().Single().name, "wait 1");
			Accounts.Start(device: "duel-friend");
			Until(() => EngineHost.Drawn.Contains("button: Accept"), 30);
			Host.Run("click Accept", "wait 45");
			Assert.Equal(DuelStatus.Accepted, Session.IntegrationService.LastDuelCommand.duelStatus);
		}
	}

	[Fact]
	public void H3_AChallengerWhoCancelsTheWaitGetsTheDuelButtonsBackAndTheFriendNoInvite()
	{
		using (new Server())
		{
			string friend = ChallengeAndWait();
			Host.Run("click Cancel", "wait 1");
			Assert.Contains("button: Duel " + friend, EngineHost.Drawn);
			Accounts.Start(device: "duel-friend");
			Host.Run("wait 1");
			Assert.DoesNotContain("button: Accept", EngineHost.Drawn);
		}
	}

	[Fact]
	public void H3_AFriendWhoAcceptsTheDuelHasTheChallengerOpenTheGame()
	{
		using (new Server())
		{
			Challenge();
			Host.Run("click Accept", "wait 1");
			Accounts.Start(device: "duel-challenger");
			Until(() => Network.peerType == NetworkPeerType.Server, 30);
			Assert.Equal(DuelStatus.Accepted, Session.IntegrationService.LastDuelCommand.duelStatus);
			Assert.Empty(Session.MessageBoxes);
		}
	}

	/// <summary>
	/// A second game: the example program as a child process on its own data folder, the same server
	/// and a new game port, shared with this game; it runs frames all the time (a wait every 0.2 s) and takes typed commands.
	/// </summary>
	sealed class Peer : IDisposable
	{
		readonly System.Diagnostics.Process process;
		readonly System.Text.StringBuilder output = new System.Text.StringBuilder();
		volatile bool running = true;

		public Peer()
		{
			Environment.SetEnvironmentVariable("PROGRAM_NETWORK_PORT", Server.FreePort().ToString());
			var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
			start.ArgumentList.Add(System.IO.Path.Combine(AppContext.BaseDirectory, "Example.dll"));
			start.Environment["PROGRAM_DATA"] = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
			start.Environment["PROGRAM_SERVER_PORT"] = new Uri(IntegrationService.ServerAddress).Port.ToString();
			process = System.Diagnostics.Process.Start(start);
			System.Diagnostics.DataReceivedEventHandler collect = (sender, line) => { lock (output) output.AppendLine(line.Data); };
			process.OutputDataReceived += collect;
			process.ErrorDataReceived += collect;
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			new System.Threading.Thread(() => {
				while (running)
				{
					// Once connected its frames take real time, so it is fed no faster than that.
					Type(Saw("CreateNetworkPlayers") ? "wait 0.2" : "wait 1");
					System.Threading.Thread.Sleep(200);
				}
			}) { IsBackground = true }.Start();
		}

		public void Type(string command)
		{
			lock (process)
			{
				try { process.StandardInput.WriteLine(command); } catch (System.IO.IOException) { }
			}
		}

		public bool Saw(string text) { lock (output) return output.ToString().Contains(text); }

		public void Clear() { lock (output) output.Clear(); }

		/// <summary>Asks it to show its screen each second until the text is seen.</summary>
		public void Until(string text, int seconds)
		{
			for (int i = 0; i < seconds * 2 && !Saw(text); i++)
			{
				Type("show");
				System.Threading.Thread.Sleep(500);
			}
			Assert.True(Saw(text), "the second game did not show " + text);
		}

		/// <summary>Ends it as a crash or a lost connection would, without the game's quit.</summary>
		public void Kill()
		{
			running = false;
			process.Kill();
		}

		public void Dispose()
		{
			running = false;
			Type("quit");
			if (!process.WaitForExit(10000))
				process.Kill();
			process.Dispose();
		}
	}

	/// <summary>
	/// This game challenges the other, which accepts; this one opens the game server, the other
	/// connects, both load the duel map and the game starts on both.
	/// </summary>
	static void StartDuel(Peer friend)
	{
		friend.Until("Authorized as", 30);
		friend.Type("click Close");
		Accounts.Start(device: "h2-challenger");
		Host.Run("click Duel " + Session.IntegrationService.GetFriends().Single().name);
		friend.Until("button: Accept", 60);
		friend.Type("click Accept");
		Until(() => Network.peerType == NetworkPeerType.Server, 600);
		Until(() => The.gameLogic != null && The.gameLogic.GameStarted, 60);
		Assert.Contains(Application.loadedLevelName, MultiplayerSetup.ScenesSets[MultiplayerKind.DuelHuman]);
		Assert.Equal(GameType.Network, Session.GameType);
		Assert.Equal(Network.connections.Single(), The.Players.RemotePlayer.NetworkPlayer);
		friend.Until("No waves for " + Application.loadedLevelName, 30);
	}

	/// <summary>This player's rating on the server, which the game results move.</summary>
	static long Rating()
	{
		long rating = 0;
		Session.IntegrationService.GetPlayerInfo(info => rating = info.rating);
		Until(() => rating != 0, 10);
		return rating;
	}

	static System.Collections.IEnumerator NextFrame(System.Action action)
	{
		yield return null;
		action();
	}

	[Fact]
	public void H2_ADuelIsPlayedBetweenTwoGamesUntilABaseFalls()
	{
		using (new Server())
		{
			using (var friend = new Peer())
			{
				StartDuel(friend);
				// The in-game menu's pause here pauses there, and closing it goes on there too.
				Host.Run("key Escape");
				friend.Until("label: Paused", 10);
				Host.Run("click Close");
				bool resumed = false;
				for (int i = 0; i < 10 && !resumed; i++)
				{
					friend.Clear();
					friend.Until("button: ChangeSpeed", 5);
					System.Threading.Thread.Sleep(300);
					resumed = !friend.Saw("label: Paused");
				}
				Assert.True(resumed);
				// A unit made here is made there too, for this player.
				var unit = The.gameLogic.AddMonster(The.Players.Local, MonsterKind.Hammer, null, null, false, 1);
				friend.Until("Configure remote " + unit.name, 10);
				// So is a building, put up in a frame as a tap does: the copy there is found and set up without a fault.
				friend.Clear();
				var spawn = UnityEngine.Object.FindObjectOfType<BuildingSpawn>();
				spawn.StartCoroutine(NextFrame(() => spawn.Build(BuildingRole.GroundSingle, The.Players.Local, true)));
				Host.Run("wait 1");
				Assert.NotNull(spawn.building);
				friend.Until("button: ChangeSpeed", 5);
				Assert.False(friend.Saw("Exception") || friend.Saw("not found") || friend.Saw("RPC call failed"));
				// This base falls: the match ends for both, and the server gets the result.
				The.gameLogic.HP = 0;
				Until(() => The.gameLogic.GameEnded, 10);
				Assert.Equal("Defeat", Label("Header"));
				friend.Until("label: Victory", 10);
				Assert.Equal(1175, Rating());
			}
		}
	}

	[Fact]
	public void H4_TheFriendsVersusCardNamesAChallengerNotYetInItsFriendsList()
	{
		using (new Server())
		{
			Accounts.Start(device: "h4-friend");
			using (var challenger = new Peer())
			{
				challenger.Until("Authorized as", 30);
				challenger.Type("click Close");
				challenger.Type("click Duel Player 1");
				Until(() => EngineHost.Drawn.Contains("button: Accept"), 60);
				Host.Run("click Accept");
				Until(() => Application.loadedLevelName == "LoadingVersus", 600);
				// The scene's script fills the cards a frame after the load.
				Host.Run("wait 1");
				var card = UnityEngine.Object.FindObjectOfType<VersusScreen>().RightPlayer.transform.FindChild("Name");
				Assert.Equal("Player 2", card.GetComponent<UILabel>().text);
			}
		}
	}

	[Fact]
	public void H2_WhenThePeerLeavesTheMatchEndsAsAWinAndTheConnectionCloses()
	{
		using (new Server())
		{
			var friend = new Peer();
			StartDuel(friend);
			friend.Kill();
			friend.Dispose();
			Until(() => The.gameLogic.GameEnded, 20);
			Assert.Equal(FinishState.Disconnected, The.gameLogic.finishState);
			Assert.Equal("Victory", Label("Header"));
			Assert.Equal(GameType.AfterNetwork, Session.GameType);
			Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
			Assert.Equal(1225, Rating());
		}
	}
}
