/// <summary>
/// In the order GameResources' constructors take them: wood, crystal, gold, energy. Wood and
/// crystal are match resources, gold is the session wallet and energy belongs to the hero.
/// </summary>
public enum ResourceType
{
	Wood,
	Crystal,
	Gold,
	Energy,
}
