/// <summary>
/// Special offers named in OfferSetup's event table.
/// </summary>
public enum OfferId
{
	PremiumAccount,
	Gold,
	PlatinumReactionCatalyst,
	Hammer,
	Jetpack,
	Boiler,
	WisdomCrownOfTheAncients,
	ElfArcher,
	ChainLightning,
	PredatorFlower,
}
