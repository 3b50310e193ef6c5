using System;

[Flags]
public enum UnitCategory
{
	None = 0,
	Ground = 1,
	Flying = 2,
	Biological = 4,
	Mechanical = 8,
	Armored = 16,
	Light = 32,
	Massive = 64,
	Wooden = 128,
	Hero = 256,
	Building = 512,
	HumanBuilding = Building | 1024,
	/// <summary>Cannot be targeted unless a spell names this category.</summary>
	Invul = 2048
}
