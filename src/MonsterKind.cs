/// <summary>
/// Every unit kind of the game; values index PrefabLibrary's monster arrays, so they stay below 314.
/// </summary>
public enum MonsterKind
{
	None,
	UnknownMonster,
	// Human
	SteamHero, SteamHeroEnemy, RevoGirl, RevoGirlSmall, Hammer, HammerBoss, SawMachine, SawMachineSmall, SawMachineBoss, SawMachineCrystal,
	SteamoCopter, SteamoCopterBoss, Cannon, CannonSmall, CannonBoss, SteamTank, SteamTankSmall, SteamTankBoss, Airship,
	// Nature
	Atara, Elf, ElfArcher, ElfArcherBoss, Scorpion, ScorpionSmall, ScorpionBoss, Mastadont, MastadontSmall, MastadontBoss,
	Eagle, EagleSmall, EagleBoss, Ent, EntSmall, EntBoss, Druid, Dragon, GiantAnt, GiantAntSmall,
	// Aliens
	AlienHero, AlienHeroEnemy, AlienWithGun, BombBug, DeathBall, Disenergizer, Interceptor, MindController, Ufo, WalkingMine,
	// Effects and neutral
	LightningBall, Tornado, RootTrap, WallPlant, EnergyWall
}
