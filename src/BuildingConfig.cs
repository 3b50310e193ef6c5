using UnityEngine;
using System.Collections.Generic;

public class BuildingPrefabConfig: MonoBehaviour
{
	public BuildingKind BuildingKind;
	
	public SoundPool HitSound;
	
	public Transform Explosion;
	public List<Sprite> BuildingLevels;
}

public class BuildingLevelConfig
{
	public BuildingLevelConfig (UnitLevelConfig unitConfig, float upgradeTime, GameResources resourceGenerationSpeed, GameResources upgradeIngameCost, BuildingRole buildingRole, int researchUnlockCost)
	{
		UnitLevelConfig = unitConfig;
		UpgradeTime = upgradeTime;
		ResourceGenerationSpeed = resourceGenerationSpeed;
		UpgradeIngameCost = upgradeIngameCost;
		ResearchUnlockCost = researchUnlockCost;
		BuildingRole = buildingRole;
	}

	public UnitLevelConfig UnitLevelConfig { get; private set; }

	public float UpgradeTime { get; private set; }

	public GameResources ResourceGenerationSpeed { get; private set; }

	public GameResources UpgradeIngameCost { get; private set; }

	/// <summary>
	/// ResearchUnlockCost is assigned from an int; the pint type is taken as it stands.
	/// </summary>
	public pint ResearchUnlockCost { get; private set; }
	
	public BuildingRole BuildingRole { get; private set; }

	public List <KeyValuePair <string, string>> ToPopup ()
	{
		List <KeyValuePair <string, string>> result = new List<KeyValuePair<string, string>> ();
		
		// Buildings with no generation list no resource line in the popup.
		if (ResourceGenerationSpeed.GetTotalResources() > 0)
		{
			toList("ResourceGenerationSpeed", ResourceGenerationSpeed.ToString(), result);
		}
		
		return result;
	}

	public static void toList (string paramName, string value, List<KeyValuePair<string, string>> paramList)
	{
		// The parameter name is used as a localization key, so it must exist in the localization
		// table.
		paramList.Add (new KeyValuePair <string, string> (Localization.Get(paramName), value));
	}
}

/// <summary>
/// Template data for one building kind; per-level values come from MakeLevel.
/// </summary>
public class BuildingConfig
{
	public BuildingKind BuildingKind;
	public BuildingRole BuildingRole;
	public int MaxLevel;
	public UnitConfig UnitConfig;
	public Requirements Reqs = new Requirements();
	public GameResources ConstructionCost = new GameResources();
	public float ConstructionTime;
	/// <summary>
	/// Cost of reaching each level within a mission.
	/// </summary>
	public GameResourcesLevel UpgradeIngameCost = new GameResourcesLevel();
	/// <summary>
	/// Resources made per ResourceGenerationPeriod seconds; null for buildings that make none.
	/// </summary>
	public GameResourcesLevel ResourceGenerationSpeed;
	public float ResourceGenerationPeriod = 60;
	public List<SpellConfig> SpellConfig = new List<SpellConfig>();

	/// <summary>
	/// The upgrade to a level takes the body's ResearchTime; the gold price of unlocking a level
	/// comes from GoldSetup, and is 0 for kinds it does not list.
	/// </summary>
	public BuildingLevelConfig MakeLevel(int level)
	{
		GoldSetup.DropConfig drop;
		if (!GoldSetup.BuildingDrop.TryGetValue(BuildingKind, out drop))
			drop = new GoldSetup.DropConfig();
		lfloat unlockCost;
		int researchUnlockCost = GoldSetup.BuildingResearchUnlockCost.TryGetValue(BuildingKind, out unlockCost) ? unlockCost.GetIntValue(level) : 0;
		return new BuildingLevelConfig(
			UnitConfig.MakeLevel(level, MaxLevel, drop),
			UnitConfig.ResearchTime,
			ResourceGenerationSpeed != null ? ResourceGenerationSpeed.MakeLevel(level) : new GameResources(),
			UpgradeIngameCost.MakeLevel(level),
			BuildingRole,
			researchUnlockCost);
	}
}
