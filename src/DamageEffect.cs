using System;

/// <summary>
/// Hit effects. A unit lists the effects it shows when hit; a spell lists the effects its hits cause.
/// Both masks are and-ed, so AnyDamage and AnyBulletDamage are groups of the single effects.
/// </summary>
[Flags]
public enum DamageEffect
{
	None = 0,
	Blood = 1,
	Fire = 2,
	PoisonBlood = 4,
	Sparks = 8,
	WoodSparks = 16,
	StealUnitEffect = 32,
	AnyBulletDamage = Blood | PoisonBlood | Sparks | WoodSparks,
	AnyDamage = Blood | Fire | PoisonBlood | Sparks | WoodSparks
}
