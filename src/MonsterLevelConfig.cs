/*
 * Holds one monster's settings resolved for a single level, all set by the constructor. The
 * properties have private setters, while ShowBullets and FinishAttackDamage are public fields and
 * remain writable.
 */
using UnityEngine;

public class MonsterLevelConfig
{
	public bool ShowBullets;
	public int FinishAttackDamage;

	public MonsterLevelConfig(UnitLevelConfig unitConfig,
		GameResources buyCost,
		GameResources researchCost, 
		bool showBullets, float buildTime, float buildCooldown, int upgradeCost,
		int finishAttackDamage)
	{
		UnitLevelConfig = unitConfig;
		BuyCost = buyCost;
		ResearchCost = researchCost;
		BuildTime = buildTime;
		BuildCooldown = buildCooldown;
		ShowBullets = showBullets;
		UpgradeCost = upgradeCost;
		FinishAttackDamage = finishAttackDamage;
	}

	public UnitLevelConfig UnitLevelConfig { get; private set; }
	public GameResources BuyCost { get; private set; }
	public GameResources ResearchCost { get; private set; }
	public float BuildTime { get; private set; }
	public float BuildCooldown { get; private set; }
	/// <summary>
	/// The constructor assigns it from an int, which relies on an implicit conversion from int to
	/// pint.
	/// </summary>
	public pint UpgradeCost { get; private set; }
}
