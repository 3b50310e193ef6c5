/// <summary>
/// Every spell of the game: unit and building attacks, hero abilities and player spells.
/// </summary>
public enum SpellKind
{
	None,
	EmptySpell,
	CustomSpell,
	BuildUnit,
	DefaultMeleeAttack, DefaultRangedAttack,
	// human units and hero
	SteamShot, SteamReload, JetPack, Grenade, SmokeGrenade, FlameThrower, Follow, CallTheBomb, DropTheBomb,
	CopterShot, AirShipShot, AirCrash, CannonShot, CannonSiege, CannonUnsiege, TankShot, WaveOfSteam, Explore, Destruction,
	// nature units
	ArcherAttack, BearAttack, Charge, ChainLightning, DruidHeal, FireWindAir, GiantAntPoison, Corruption, CrystalTrap,
	// alien units
	AlienShot, StealUnit, EnergyWall,
	// effects
	BallLightning, BallLightningShot, Tornado, TornadoAttack,
	// buildings
	AntiAir, AntiGroundSingle, AntiGroundSplash, Barracks, Rocket,
	// player spells
	SpawnHero, TeleportHero, ReverseTeleportation, Reinforce, InstantReinforcements, VolcanoEruption, Healing, GoldBonus,
	TimeSlowdown, LightningStorm, Lightning, Blizzard, AcidRain, Earthquake, OrbitalBombardment, PoisonousSmoke
}
