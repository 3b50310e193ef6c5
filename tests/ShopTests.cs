using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	static List<string> log;

	static void Start(bool keepData = false)
	{
		foreach (var name in new[] { "onBillerReady", "onPurchaseComplete", "onPurchaseCancelled", "onPurchaseFailed", "onTransactionsRestored" })
			typeof(Unibiller).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		log = new List<string>();
		Accounts.Start(keepData, log: (text, trace, type) => log.Add(text));
	}

	static SessionPlayer UpgradeScreen()
	{
		Start();
		Host.Run("click Singleplayer", "click Close");
		Session.LoadSave().CompleteLevel(World.Level("level01"));
		Session.SaveToServer();
		Start(true);
		Host.Run("click Singleplayer", "wait 1");
		Assert.Equal("UpgradeScreen", Application.loadedLevelName);
		return Session.sessionPlayer;
	}

	[Fact]
	public void Probe()
	{
		using (new Server())
		{
			var player = UpgradeScreen();
			Host.Run("click HeroButton", "click Buy", "click Close", "click Close");
			EngineHost.Drawn.Clear();
			Host.Run("click HeroButton", "click BuyForRubies", "show", "click purchase_rubies", "show");
			Unibiller.CompleteNextPurchaseForTest = true;
			Host.Run("click purchase_rubies", "wait 2", "show");
			Console.WriteLine("RUBIES " + Session.IntegrationService.Get(WealthType.RUBIES) + " unreported " + Session.IntegrationService.GetUnreportedTransactionsCount());
			foreach (var l in EngineHost.Drawn) Console.WriteLine("D " + l);
			foreach (var l in log.Skip(40)) Console.WriteLine("L " + l);
		}
	}
}
