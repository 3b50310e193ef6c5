using UnityEngine;

/// <summary>
/// Setup data of a unit or building body; MakeLevel turns it into the values of one level.
/// </summary>
public class UnitConfig
{
	public Race Race;
	public UnitCategory Category;
	public DamageEffect DamageEffects;

	/// <summary>Buildings' bodies leave it unset: they get the main building's 1000 (CampaignConfig.ComputerMainHP).</summary>
	public float MaxHP = 1000;
	/// <summary>Hit points added per level, as a part of the level 1 value (lfloat.ApplyKoef).</summary>
	public float MaxHPKoef = 0.05f;
	public int Armor;
	public lfloat AutoHealSpeed = 0;
	public float AutoHealDelay;

	public float MaxEnergy;
	public float InitialEnergy;
	public float EnergyRegenSpeed;
	public float EnergyRegenDelay;
	/// <summary>Energy regeneration at the top level, as a multiple of level 1's.</summary>
	public float EnergyMult = 1;
	/// <summary>Max energy at the top level, as a multiple of level 1's.</summary>
	public float EnergyMaxMult = 1;
	public int MaxAmmo;

	public float Speed;
	public float RotationSpeed = 10;
	public bool AlignHorizontally;
	public bool IgnoreTeleports;
	public float Mass;
	public float PunchResistance;

	public float VisionRange;
	public float AggroRangeFront;
	public float AggroRangeBack;
	public float AggroTime;
	public float AggroMemory;

	public float HalfWidth;
	public float MinZ;
	public float MaxZ;
	public Vector3 PositionOffset;
	public Vector3 HealthBarOffset = new Vector3(0, 2, 0);
	public float HealthBarSizeScale = 1;

	public float ResearchTime;

	/// <summary>Health bar size at HealthBarSizeScale 1.</summary>
	static readonly Vector3 BaseHealthBarSize = new Vector3(1f, 0.12f, 1f);

	/// <summary>
	/// Hit points grow by MaxHPKoef per level; the energy multipliers grow linearly from 1 at level 1
	/// to their value at maxLevel.
	/// </summary>
	public UnitLevelConfig MakeLevel(int level, int maxLevel, GoldSetup.DropConfig drop)
	{
		float t = maxLevel > 1 ? Mathf.Clamp01((level - 1) / (float)(maxLevel - 1)) : 0;
		return new UnitLevelConfig
		{
			Level = level,
			Race = Race,
			Category = Category,
			DamageEffects = DamageEffects,
			MaxHP = lfloat.ApplyKoef(MaxHP, MaxHPKoef, level, maxLevel),
			Armor = Armor,
			AutoHealSpeed = lfloat.GetValue(AutoHealSpeed, level),
			AutoHealDelay = AutoHealDelay,
			MaxEnergy = MaxEnergy * Mathf.Lerp(1, EnergyMaxMult, t),
			InitialEnergy = InitialEnergy,
			EnergyRegenSpeed = EnergyRegenSpeed * Mathf.Lerp(1, EnergyMult, t),
			EnergyRegenDelay = EnergyRegenDelay,
			MaxAmmo = MaxAmmo,
			Speed = Speed,
			RotationSpeed = RotationSpeed,
			AlignHorizontally = AlignHorizontally,
			VisionRange = VisionRange,
			AggroRangeFront = AggroRangeFront,
			AggroRangeBack = AggroRangeBack,
			HalfWidth = HalfWidth,
			MinZ = MinZ,
			MaxZ = MaxZ,
			PositionOffset = PositionOffset,
			HealthBarOffset = HealthBarOffset,
			HealthBarSize = BaseHealthBarSize * HealthBarSizeScale,
			Drop = drop ?? new GoldSetup.DropConfig()
		};
	}
}
