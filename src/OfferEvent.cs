/// <summary>
/// Moments at which OfferSetup may pick a special offer.
/// </summary>
public enum OfferEvent
{
	GameStart,
	LevelLose,
}
