/// <summary>
/// Packs of gold sold for rubies; RubySetup.GoldExchangeRatesDict has the price of each.
/// </summary>
public enum GoldPack
{
	Small,
	Medium,
	Large,
}
