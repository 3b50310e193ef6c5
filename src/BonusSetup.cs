using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bonuses the game grants by itself (without the server): a registration bonus, a daily bonus
/// that grows while the player comes back day after day, and the premium account bonus. Each is
/// credited here, through the integration service, and queued in LoginData.bonuses only to be
/// shown.
/// </summary>
public static class BonusSetup
{
	public static int RegistrationBonusRubies = 20;
	public static int PremiumBonusRubies = 50;

	/// <summary>
	/// Rubies for each day of the chain; from the last day on, the last amount repeats.
	/// </summary>
	public static int[] ChainedBonusRubies = { 1, 2, 3, 4, 5, 7, 10 };

	public static void GrantRegistrationBonusIfAvailable(IntegrationService service)
	{
		string key = "RegistrationBonus_" + AccountKey(service);
		if (PlayerPrefs.GetInt(key, 0) != 0)
		{
			return;
		}
		PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.Save();
		Grant(service, new BonusResponse { id = "registration", bonusType = BonusType.ONE_TIME, rewardType = RewardType.RUBIES, amount = RegistrationBonusRubies });
	}

	/// <summary>
	/// Once a day (UTC). A day missed starts the chain over.
	/// </summary>
	public static void GrantChainedBonusIfAvailable(IntegrationService service)
	{
		string account = AccountKey(service);
		string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
		string yesterday = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd");
		string last = PlayerPrefs.GetString("ChainedBonusDate_" + account, string.Empty);
		if (last == today)
		{
			return;
		}
		int day = last == yesterday ? PlayerPrefs.GetInt("ChainedBonusDay_" + account, 0) + 1 : 0;
		PlayerPrefs.SetString("ChainedBonusDate_" + account, today);
		PlayerPrefs.SetInt("ChainedBonusDay_" + account, day);
		PlayerPrefs.Save();
		int amount = ChainedBonusRubies[Mathf.Min(day, ChainedBonusRubies.Length - 1)];
		Grant(service, new BonusResponse { id = "daily_" + today, bonusType = BonusType.PER_DAY_CHAINED, rewardType = RewardType.RUBIES, amount = amount, day = day });
	}

	/// <summary>
	/// Credits the bonus of a premium account just bought and returns it to be shown.
	/// </summary>
	public static List<BonusResponse> ProcessAndGetPremiumBonuses()
	{
		var bonus = new BonusResponse { id = "premium", bonusType = BonusType.VIP, rewardType = RewardType.RUBIES, amount = PremiumBonusRubies };
		Session.IntegrationService.Add(WealthType.RUBIES, bonus.amount, TransactionType.BonusIncome);
		return new List<BonusResponse> { bonus };
	}

	private static string AccountKey(IntegrationService service)
	{
		return service.LoginData != null && !string.IsNullOrEmpty(service.LoginData.uid) ? service.LoginData.uid : GlobalSetup.DeviceID;
	}

	private static void Grant(IntegrationService service, BonusResponse bonus)
	{
		Debug.Log("Bonus granted: " + bonus);
		service.Add(WealthType.RUBIES, bonus.amount, TransactionType.BonusIncome);
		if (service.LoginData != null)
		{
			service.LoginData.bonuses.Add(bonus);
		}
	}
}
