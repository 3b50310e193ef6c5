using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Values of a unit or building body at one level, made by UnitConfig.MakeLevel.
/// </summary>
public class UnitLevelConfig
{
	public int Level;
	public Race Race;
	public UnitCategory Category;
	public DamageEffect DamageEffects;

	public float MaxHP;
	public int Armor;
	/// <summary>Hit points healed per second, AutoHealDelay seconds after the last hit.</summary>
	public float AutoHealSpeed;
	public float AutoHealDelay;

	public float MaxEnergy;
	public float InitialEnergy;
	/// <summary>Energy per second, EnergyRegenDelay seconds after energy was last spent.</summary>
	public float EnergyRegenSpeed;
	public float EnergyRegenDelay;
	public int MaxAmmo;

	public float Speed;
	public float RotationSpeed;
	public bool AlignHorizontally;
	public float VisionRange;
	public float AggroRangeFront;
	public float AggroRangeBack;

	public float HalfWidth;
	public float MinZ;
	public float MaxZ;
	public Vector3 PositionOffset;
	public Vector3 HealthBarOffset;
	public Vector3 HealthBarSize;

	/// <summary>What a kill of this unit drops, evaluated at Level.</summary>
	public GoldSetup.DropConfig Drop;

	public List<KeyValuePair<string, string>> ToPopupList()
	{
		var result = new List<KeyValuePair<string, string>>();
		toList("MaxHP", MaxHP.ToString("0"), result);
		toList("Armor", Armor.ToString(), result);
		if (MaxEnergy > float.Epsilon) {
			toList("MaxEnergy", MaxEnergy.ToString("0"), result);
		}
		if (Speed > float.Epsilon) {
			toList("Speed", Speed.ToString("0.##"), result);
		}
		if (VisionRange > float.Epsilon) {
			toList("VisionRange", VisionRange.ToString("0.##"), result);
		}
		return result;
	}

	static void toList(string paramName, string value, List<KeyValuePair<string, string>> list)
	{
		list.Add(new KeyValuePair<string, string>(Localization.Get(paramName), value));
	}
}
