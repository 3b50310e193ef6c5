/// <summary>
/// Unlock requirement: the unit kind must be unlocked at the given level or higher.
/// </summary>
public class MonsterRequirement
{
	public MonsterKind MonsterKind;
	public int Level;

	public MonsterRequirement(MonsterKind monsterKind, int level)
	{
		MonsterKind = monsterKind;
		Level = level;
	}

	public bool Fits(SessionPlayer player)
	{
		return player.MonsterLevel.ContainsKey(MonsterKind) && player.MonsterLevel[MonsterKind] >= Level;
	}

	public override string ToString()
	{
		return Localization.Get(MonsterKind.ToString()) + " " + Level;
	}
}
