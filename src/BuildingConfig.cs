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
