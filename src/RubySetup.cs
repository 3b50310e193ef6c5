using System.Collections.Generic;

/// <summary>
/// Prices in rubies, and the lives that playing a campaign level costs.
/// </summary>
public static class RubySetup
{
	/// <summary>
	/// Gold one ruby buys at the plain rate; bigger packs give more.
	/// </summary>
	public const int GoldPerRuby = 100;

	/// <summary>
	/// Rubies one missing star costs.
	/// </summary>
	public static int StarToRubyRatio = 10;

	public static int MaxLives = 5;

	/// <summary>
	/// Seconds until the next life comes back by itself.
	/// </summary>
	public static int LifeIncomeDelay = 30 * 60;

	public class GoldExchangeRate
	{
		public int Ruby;
		public int Gold;

		public GoldExchangeRate(int ruby, int gold)
		{
			Ruby = ruby;
			Gold = gold;
		}

		/// <summary>
		/// Gold above the plain rate, e.g. 50 rubies for 5500 gold give 500 bonus.
		/// </summary>
		public int GetBonusGold()
		{
			return System.Math.Max(0, Gold - Ruby * GoldPerRuby);
		}
	}

	public static Dictionary<GoldPack, GoldExchangeRate> GoldExchangeRatesDict = new Dictionary<GoldPack, GoldExchangeRate>
	{
		{ GoldPack.Small, new GoldExchangeRate(10, 1000) },
		{ GoldPack.Medium, new GoldExchangeRate(50, 5500) },
		{ GoldPack.Large, new GoldExchangeRate(100, 12000) },
	};
}
