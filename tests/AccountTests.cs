using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starts of the game against the server stand-in, and the account screens' typed input.</summary>
static class Accounts
{
	/// <summary>The game as a new process starts it: in a data folder of its own (a new device) unless
	/// keepData, with a device id given when one is; the popups the server's answers opened are closed
	/// unless keepPopups.</summary>
	public static void Start(bool keepData = false, string device = null, bool keepPopups = false)
	{
		Host.Start(keepData, device);
		Host.Run("wait 3");
		if (!keepPopups)
			ClosePopups();
	}

	/// <summary>Closes what the server's answers opened over the menu (the day's bonus for each account).</summary>
	public static void ClosePopups()
	{
		for (int i = 0; i < 5 && IngamePopup.PopupsShown(); i++)
			Host.Run("click Close");
	}

	/// <summary>Profile → Register, the three fields typed in turn, then Register.</summary>
	public static void Register(string email, string password, string retyped)
	{
		Host.Run("click Profile", "click Register", "type " + email, "type " + password, "type " + retyped, "click Register");
	}

	/// <summary>The account's balances on the server stand-in, asked as the game asks.</summary>
	public static Dictionary<string, int> ServerWealth()
	{
		Dictionary<string, int> wealth = null;
		Session.IntegrationService.Send(new GetWealthRequest(), request => wealth = WWWRequestEncoder.DecodeResponseArray<WealthResponse>(request).ToDictionary(w => w.type, w => w.balance));
		Host.Run("wait 0.2");
		return wealth;
	}

	public static bool Drawn(string line)
	{
		return EngineHost.Drawn.Contains(line);
	}
}

public class AccountTests
{
	[Fact]
	public void WithTheServerTheMenuGoesFromInitializationToMainAfterTheDeviceSignsIn()
	{
		using (new Server())
		{
			Accounts.Start();
			Assert.Equal(new[] { "Error: New State:Initialization old state:Main", "Error: New State:Main old state:Initialization" },
				Host.Log.ToString().Split('\n').Where(line => line.Contains("New State:")));
			var service = Session.IntegrationService;
			Assert.True(service.Ready);
			Assert.True(service.IsAuthorized());
			Assert.True(Host.Shown("Singleplayer"));
			Assert.True(Host.Shown("Quit"));
			// Signed in without an e-mail: the profile offers to register.
			Host.Run("click Profile");
			Assert.True(Host.Shown("Register"));
		}
	}

	[Fact]
	public void RegisterRefusesMistakesAndCreatesTheAccountOnTheServer()
	{
		using (new Server())
		{
			Accounts.Start();
			Accounts.Register("bob.example.com", "secret", "secret");
			Assert.True(Accounts.Drawn("label: Illegal email"));
			Host.Run("click Back", "type bob@example.com", "type secret", "type secreT", "click Register");
			Assert.True(Accounts.Drawn("label: Password do not match"));
			Assert.False(Session.IntegrationService.HasCredintials());

			Host.Run("click Back", "type bob@example.com", "type secret", "type secret", "click Register");
			Assert.True(Host.Shown("Logout"));
			Assert.True(Host.Shown("SwitchAccount"));
			Assert.Equal("bob@example.com", Session.IntegrationService.LoginData.email);

			// The server knows the account: logging in with it answers this player's uid.
			var login = new WWWRequest(new LoginRequest("bob@example.com", "secret", "another-device"), IntegrationService.ServerAddress, null);
			Assert.True(login.isDone);
			Assert.Null(login.error);
			Assert.Equal(Session.IntegrationService.LoginData.uid, WWWRequestEncoder.DecodeResponse<LoginData>(login).uid);
		}
	}

	[Fact]
	public void LogoutClearsTheCredentialsAndOnlyTheRightPasswordLogsIn()
	{
		using (new Server())
		{
			Accounts.Start();
			Accounts.Register("ann@example.com", "pass", "pass");
			string uid = Session.IntegrationService.GetClientUid();
			Assert.True(Host.Shown("LogoutButton"));
			Session.IntegrationService.Add(WealthType.RUBIES, 150, TransactionType.BonusIncome);
			Session.IntegrationService.ReportTransactions();

			// Once the device has signed in again, the profile offers to register or log in; the
			// new device account has none of the rubies.
			Host.Run("wait 1", "click Logout", "wait 1");
			Accounts.ClosePopups();
			Assert.Equal(0, Session.IntegrationService.Get(WealthType.RUBIES));
			Assert.False(Session.IntegrationService.HasCredintials());
			Assert.NotEqual(uid, Session.IntegrationService.GetClientUid());
			Assert.False(Host.Shown("Logout"));
			Assert.True(Host.Shown("Register") && Host.Shown("LoginButton"));

			Host.Run("click Login", "type ann@example.com", "type wrong", "click Login");
			Assert.True(Accounts.Drawn("label: Login or password is incorrect"));
			Host.Run("click Back");
			Assert.True(Host.Shown("Singleplayer"));
			Assert.NotEqual(uid, Session.IntegrationService.GetClientUid());

			Host.Run("click Profile", "click Login", "type ann@example.com", "type pass", "click Login");
			Assert.Equal(uid, Session.IntegrationService.GetClientUid());
			Assert.True(Session.IntegrationService.HasCredintials());
			Assert.True(Host.Shown("Logout"));
		}
	}

	[Fact]
	public void ResetProfileAfterConfirmingStartsTheCampaignAnew()
	{
		using (new Server())
		{
			Accounts.Start();
			Host.Run("click Singleplayer", "click Close");
			var level01 = World.Level("level01");
			Session.LoadSave().CompleteLevel(level01);
			Session.SaveToServer();
			Assert.True(SessionPlayer.LoadProgress().IsLevelCompleted(level01));

			Host.Run("click Options", "click Reset profile", "click Yes");
			var fresh = Session.LoadSave();
			Assert.False(fresh.IsLevelCompleted(level01));
			Assert.Same(fresh, Session.sessionPlayer);
			Assert.False(SessionPlayer.LoadProgress().IsLevelCompleted(level01));
			// The new campaign offers its first level.
			Assert.Equal("level01", Object.FindObjectOfType<DifficultySelectorPopupNew>().currentLevel.Name);
		}
	}

	[Fact]
	public void RestoringABackupBringsBackItsProgress()
	{
		using (new Server())
		{
			Accounts.Start();
			Host.Run("click Singleplayer", "click Close");
			var save = Session.LoadSave();
			save.CompleteLevel(World.Level("level01"));
			save.AddGold(777);
			int gold = save.CurrentGold;
			Session.SoftSave();
			save.CompleteLevel(World.Level("level02"));
			Session.SoftSave();
			string label = PlayerPrefs.GetString(SessionPlayer.SaveFileName(SessionPlayer.GetSaveBackups()[0], SessionPlayer.RWMode.Read));

			// Developer mode (Ctrl+Alt+Shift+F2) shows the list of backups under Profile.
			Host.Run("key LeftShift+LeftControl+LeftAlt+F2", "click Profile", "click Restore old save", "click " + label);
			var restored = Session.LoadSave();
			Assert.True(restored.IsLevelCompleted(World.Level("level01")));
			Assert.False(restored.IsLevelCompleted(World.Level("level02")));
			Assert.Equal(gold, restored.CurrentGold);
			Assert.True(Host.Shown("Singleplayer"));

			// The restored save is the server's too: the next start finds no conflict to list.
			Accounts.Start(keepData: true);
			Assert.True(Host.Shown("Singleplayer"));
			Assert.Equal(gold, Session.LoadSave().CurrentGold);
		}
	}
}
