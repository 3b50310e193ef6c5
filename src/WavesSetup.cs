/*
 * Builds a static table of enemy wave schedules, one per level, and looks entries up in it by
 * level name. The static constructor fills Waves with one WaveConfig per level. Each config holds
 * an ordered list of Wave objects, each Wave holds WaveGate entries naming a MonsterKind with
 * numeric settings, and most gates hold WaveCurve entries. GetConfig scans that list in insertion
 * order and returns the first config whose LevelName matches, or null. SpellWaveConfig is a
 * separate pass-through factory that shares no state with the wave table.
 */
using System.Collections.Generic;

public static class WavesSetup
{
	/// <summary>
	/// Private compile-time aliases for MonsterKind members. A const field of this type compiles
	/// only because MonsterKind is an enum, and because these are private, only code inside
	/// WavesSetup can see them.
	/// </summary>
	private const MonsterKind Bear1 = MonsterKind.Mastadont;
	private const MonsterKind Archer1 = MonsterKind.ElfArcher;
	private const MonsterKind Ant1 = MonsterKind.Scorpion;
	private const MonsterKind Eagle1 = MonsterKind.Eagle;
	private const MonsterKind Ent1 = MonsterKind.Ent;
	private const MonsterKind Druid1 = MonsterKind.Druid;
	private const MonsterKind Dragon1 = MonsterKind.Dragon;
	private const MonsterKind Girl1 = MonsterKind.RevoGirl;
	private const MonsterKind Hammer1 = MonsterKind.Hammer;
	private const MonsterKind Saw1 = MonsterKind.SawMachine;
	private const MonsterKind Copter1 = MonsterKind.SteamoCopter;
	private const MonsterKind Tank1 = MonsterKind.SteamTank;
	private const MonsterKind Cannon1 = MonsterKind.Cannon;
	private const MonsterKind Ship1 = MonsterKind.Airship;
	private const MonsterKind Mine1 = MonsterKind.WalkingMine;
	private const MonsterKind Alien1 = MonsterKind.AlienWithGun;
	private const MonsterKind Replic1 = MonsterKind.Interceptor;
	private const MonsterKind Ball1 = MonsterKind.DeathBall;
	private const MonsterKind Disen1 = MonsterKind.Disenergizer;
	private const MonsterKind Controller1 = MonsterKind.MindController;
	private const MonsterKind Ufo1 = MonsterKind.Ufo;

	/// <summary>
	/// Shared table that GetConfig searches. The field initializer runs before the static
	/// constructor body, so the list already exists when the constructor's Add calls run. The field
	/// is public and mutable, so any code can add to it or reorder it. GetConfig returns the first
	/// match, so an entry added later with an existing LevelName would never be returned.
	/// </summary>
	public static List<WaveConfig> Waves = new List<WaveConfig>();

	/// <summary>
	/// Runs once, before the first access to any static member of WavesSetup, so the first call to
	/// GetConfig pays for building all 25 configs. If any constructor called in here throws, the
	/// runtime wraps the exception in a TypeInitializationException, and every later use of the
	/// class fails as well.
	/// </summary>
	static WavesSetup()
	{
		// Entry named "game" with three waves: the first is built with 0 and the other two with
		// 20. The second and third waves are identical, and every wave here holds a single Ufo
		// gate with no curves. GetConfig finds this entry only when asked for "game" exactly.
		Waves.Add(new WaveConfig
		{
			LevelName = "game",
			Waves = new List<Wave>
			{
				new Wave(0) {new WaveGate(MonsterKind.Ufo, 0, 0, 5, 10, 10, 0)},
				new Wave(20) {new WaveGate(MonsterKind.Ufo, 1, 0, 5, 10, 1, 0)},
				new Wave(20) {new WaveGate(MonsterKind.Ufo, 1, 0, 5, 10, 1, 0)},
			}
		});

		//level 1
		Waves.Add(new WaveConfig()
		{
			LevelName = "level01",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// The braces after the WaveGate constructor are a collection initializer. C#
					// compiles each inner item into a call to the gate's Add method, which
					// requires WaveGate to implement IEnumerable and expose an Add taking a
					// WaveCurve. The same rule applies to Wave, whose items are gates. In this
					// gate, each curve's second argument, 3, equals the gate's fourth argument.
					new WaveGate(MonsterKind.DeathBall, 0, 0, 3, 20, 5, 20)
					{
						// Curves are added in the order written, so the gate's curve list keeps
						// this sequence. The first curve has 1 as its first argument and the
						// second has 3. Every WaveCurve in the file passes 0 as its third
						// argument.
						new WaveCurve(1, 3, 0, 1, 0),
						new WaveCurve(3, 3, 0, 2, 0),
					},
				}
			}
		});

		//level 2
		Waves.Add(new WaveConfig()
		{
			LevelName = "level02",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 2 repeats the level 1 shape with 4 in place of 3: one DeathBall gate
					// whose two curves carry 4 as their second argument, while the gate's sixth
					// argument rises from 5 to 7.
					new WaveGate(MonsterKind.DeathBall, 0, 0, 4, 20, 7, 20)
					{
						new WaveCurve(1, 4, 0, 2, 0),
						new WaveCurve(4, 4, 0, 1, 0),
					},
				}
			}
		});

		//level 3
		Waves.Add(new WaveConfig()
		{
			LevelName = "level03",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 3 keeps the same one-gate pattern with 5. The gate's fifth argument
					// drops from 20 to 15 and its sixth rises to 9.
					new WaveGate(MonsterKind.DeathBall, 0, 0, 5, 15, 9, 20)
					{
						new WaveCurve(1, 5, 0, 3, 0),
						new WaveCurve(5, 5, 0, 1, 0),
					},
				}
			}
		});

		//level 4
		Waves.Add(new WaveConfig()
		{
			LevelName = "level04",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 4 is the first level with two waves. The second wave, built with 30,
					// holds a Druid gate with no curves, so that gate's collection stays empty.
					// Both curves in this gate end in 5, where the levels before used 0.
					new WaveGate(MonsterKind.DeathBall, 0, 0, 5, 15, 5, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.Druid, 0, 0, 1, 10, 5, 0)
				}
			}
		});

		//level 5
		Waves.Add(new WaveConfig()
		{
			LevelName = "level05",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 5 puts RevoGirl in the first wave and a curve-less DeathBall gate in
					// the second, the reverse of the order used for DeathBall in level 4.
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 4, 20, 5, 30)
					{
						new WaveCurve(1, 4, 0, 3, 5),
						new WaveCurve(4, 4, 0, 4, 5),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.DeathBall, 0, 0, 1, 20, 20, 0),
				}
			}
		});

		//level 6
		Waves.Add(new WaveConfig()
		{
			LevelName = "level06",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 6 opens with Ent and follows with a wave built with 40 rather than 30.
					// This gate's last argument is also 40.
					new WaveGate(MonsterKind.Ent, 0, 0, 5, 30, 2, 40)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 30, 10, 0)
					{
						new WaveCurve(1, 3, 0, 5, 5),
						new WaveCurve(3, 3, 0, 5, 5),
					},
				}
			}
		});

		//level 7
		Waves.Add(new WaveConfig()
		{
			LevelName = "level07",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 7 has two waves built with 0 followed by one built with 30. Nothing in
					// this file merges or sorts waves, so they stay in the list in the order
					// written.
					new WaveGate(MonsterKind.DeathBall, 0, 0, 2, 15, 10, 30)
					{
						new WaveCurve(1, 2, 0, 3, 5),
						new WaveCurve(2, 2, 0, 1, 5),
					},
				},
				new Wave(0)
				{
					new WaveGate(MonsterKind.Druid, 0, 0, 2, 15, 9, 30)
					{
						new WaveCurve(1, 2, 0, 3, 5),
						new WaveCurve(2, 2, 0, 1, 5),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 2, 20, 10, 30)
					{
						// This RevoGirl gate holds a single curve, so across the file a gate may
						// carry one, two or no curves.
						new WaveCurve(2, 3, 0, 10, 5),
					},
				}
			}
		});

		//level 8
		Waves.Add(new WaveConfig()
		{
			LevelName = "level08",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 8 has three waves, the last two both built with 30. From this level
					// on, every level has more than one wave.
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 2, 20, 15, 30)
					{
						new WaveCurve(2, 2, 0, 10, 5),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.Ent, 0, 0, 3, 20, 5, 30)
					{
						new WaveCurve(1, 3, 0, 2, 5),
						new WaveCurve(3, 3, 0, 1, 5),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.Druid, 0, 0, 2, 15, 9, 30)
					{
						new WaveCurve(1, 3, 0, 5, 5),
						new WaveCurve(3, 3, 0, 5, 5),
					},
				}
			}
		});

		//level 9
		Waves.Add(new WaveConfig()
		{
			LevelName = "level09",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// In level 9, the Druid gate in the second wave passes 1 as its second
					// argument. Across the file that argument is only ever 0 or 1, and a gate's
					// third argument is always 0.
					new WaveGate(MonsterKind.DeathBall, 0, 0, 2, 15, 15, 30)
					{
						new WaveCurve(2, 2, 0, 10, 0),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.Druid, 1, 0, 3, 15, 10, 30)
					{
						new WaveCurve(1, 3, 0, 3, 0),
						new WaveCurve(3, 3, 0, 3, 0),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.Ent, 0, 0, 3, 20, 10, 30)
					{
						new WaveCurve(1, 3, 0, 4, 5),
						new WaveCurve(3, 3, 0, 4, 5),
					},
				},
			}
		});

		//level 10
		Waves.Add(new WaveConfig()
		{
			LevelName = "level10",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 2, 25, 15, 30)
					{
						new WaveCurve(2, 2, 0, 10, 5),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.Ent, 1, 0, 3, 25, 5, 30)
					{
						new WaveCurve(1, 3, 0, 2, 5),
						new WaveCurve(3, 3, 0, 1, 5),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 15, 10, 30)
					{
						new WaveCurve(1, 3, 0, 5, 3),
						new WaveCurve(3, 3, 0, 5, 3),
					},
				}
			}
		});

		//level 11
		Waves.Add(new WaveConfig()
		{
			LevelName = "level11",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 11 is the first level to place two gates inside one Wave. The gates
					// sit in the wave's collection in the order written: DeathBall first, then
					// Druid.
					new WaveGate(MonsterKind.DeathBall, 0, 0, 3, 25, 15, 30)
					{
						new WaveCurve(1, 3, 0, 5, 5),
					},
					new WaveGate(MonsterKind.Druid, 1, 0, 3, 20, 10, 30)
					{
						new WaveCurve(1, 3, 0, 3, 5),
						new WaveCurve(3, 3, 0, 1, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.Ent, 1, 0, 3, 25, 15, 30)
					{
						new WaveCurve(1, 3, 0, 6, 0),
						new WaveCurve(3, 3, 0, 6, 0),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 3, 20, 15, 30)
					{
						new WaveCurve(1, 3, 0, 5, 0),
						new WaveCurve(3, 3, 0, 5, 0),
					},
				}
			}
		});

		//level 12
		Waves.Add(new WaveConfig()
		{
			LevelName = "level12",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// This is the only gate in the file that passes an eighth and a ninth
					// argument, null and 1. Every other gate is built with seven arguments, so the
					// WaveGate constructor must supply defaults for those two, through optional
					// parameters or an overload.
					new WaveGate(MonsterKind.Eagle, 0, 0, 5, 35, 5, 40, null, 1)
					{
						new WaveCurve(1, 5, 0, 3, 0),
						new WaveCurve(5, 5, 0, 5, 0),
					},
				}
			}
		});

		//level 13
		Waves.Add(new WaveConfig()
		{
			LevelName = "level13",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 13 pairs Ent and Druid in the opening wave, then Eagle and Druid in a
					// wave built with 40.
					new WaveGate(MonsterKind.Ent, 0, 0, 3, 30, 3, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 3, 30, 5, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
						new WaveCurve(3, 3, 0, 1, 5),
					}
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.Eagle, 0, 0, 3, 20, 3, 30)
					{
						new WaveCurve(1, 3, 0, 3, 5),
						new WaveCurve(3, 3, 0, 3, 5),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 3, 15, 3, 30)
					{
						new WaveCurve(1, 3, 0, 5, 5),
						new WaveCurve(3, 3, 0, 5, 5),
					},
				}
			}
		});

		//level 14
		Waves.Add(new WaveConfig()
		{
			LevelName = "level14",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 14's second wave is the first to hold three gates: Hammer, Druid and
					// DeathBall, each with two curves of the same shape.
					new WaveGate(MonsterKind.Hammer, 1, 0, 3, 35, 1, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
					},
					new WaveGate(MonsterKind.Ent, 0, 0, 3, 35, 3, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
						new WaveCurve(3, 3, 0, 1, 5),
					}
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.Hammer, 1, 0, 5, 25, 2, 30)
					{
						new WaveCurve(1, 5, 0, 3, 5),
						new WaveCurve(5, 5, 0, 3, 5),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 5, 20, 3, 30)
					{
						new WaveCurve(1, 5, 0, 3, 5),
						new WaveCurve(5, 5, 0, 3, 5),
					},
					new WaveGate(MonsterKind.DeathBall, 1, 0, 5, 20, 3, 30)
					{
						new WaveCurve(1, 5, 0, 3, 5),
						new WaveCurve(5, 5, 0, 3, 5),
					},
				}
			}
		});

		//level 15
		Waves.Add(new WaveConfig()
		{
			LevelName = "level15",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 15 opens with a one-curve Hammer gate and a two-curve DeathBall gate,
					// then a wave built with 40 that holds three gates.
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 30, 3, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
					},
					new WaveGate(MonsterKind.DeathBall, 1, 0, 3, 30, 5, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
						new WaveCurve(3, 3, 0, 1, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 25, 1, 30)
					{
						new WaveCurve(1, 3, 0, 3, 5),
						new WaveCurve(3, 3, 0, 3, 5),
					},
					new WaveGate(MonsterKind.Hammer, 1, 0, 3, 20, 2, 30)
					{
						new WaveCurve(1, 3, 0, 2, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
					new WaveGate(MonsterKind.Ent, 0, 0, 3, 20, 2, 30)
					{
						new WaveCurve(1, 3, 0, 2, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
				}
			}
		});

		//level 16
		Waves.Add(new WaveConfig()
		{
			LevelName = "level16",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 16 has three waves. Its last wave brings in SawMachine for the first
					// time, and there the curves use 4 as their second argument.
					new WaveGate(MonsterKind.Ent, 0, 0, 3, 30, 3, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
					},
					new WaveGate(MonsterKind.DeathBall, 1, 0, 3, 30, 5, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
						new WaveCurve(3, 3, 0, 1, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.DeathBall, 1, 0, 3, 20, 10, 30)
					{
						new WaveCurve(1, 3, 0, 5, 5),
						new WaveCurve(3, 3, 0, 5, 5),
					},
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 15, 3, 30)
					{
						new WaveCurve(1, 3, 0, 3, 5),
						new WaveCurve(3, 3, 0, 3, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.SawMachine, 0, 0, 2, 20, 2, 30)
					{
						new WaveCurve(1, 4, 0, 1, 5),
						new WaveCurve(4, 4, 0, 1, 5),
					},
					new WaveGate(MonsterKind.RevoGirl, 1, 0, 3, 15, 2, 30)
					{
						new WaveCurve(1, 4, 0, 2, 5),
						new WaveCurve(4, 4, 0, 2, 5),
					},
				}
			}
		});

		//level 17
		Waves.Add(new WaveConfig()
		{
			LevelName = "level17",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 17 pairs Hammer with DeathBall, then Eagle with Druid. In both
					// second-wave gates, the curves use 5 as their second argument.
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 30, 3, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
					},
					new WaveGate(MonsterKind.DeathBall, 1, 0, 3, 30, 10, 10)
					{
						new WaveCurve(1, 3, 0, 5, 5),
						new WaveCurve(3, 3, 0, 5, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.Eagle, 1, 0, 3, 20, 3, 30)
					{
						new WaveCurve(1, 5, 0, 3, 5),
						new WaveCurve(5, 5, 0, 3, 5),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 3, 15, 3, 30)
					{
						new WaveCurve(1, 5, 0, 3, 5),
						new WaveCurve(5, 5, 0, 3, 5),
					},
				}
			}
		});

		//level 18
		Waves.Add(new WaveConfig()
		{
			LevelName = "level18",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 30, 3, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
					},
					new WaveGate(MonsterKind.RevoGirl, 1, 0, 3, 30, 7, 10)
					{
						new WaveCurve(1, 3, 0, 5, 5),
						new WaveCurve(3, 3, 0, 5, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.Eagle, 1, 0, 3, 20, 2, 30)
					{
						new WaveCurve(1, 5, 0, 1, 0),
						new WaveCurve(5, 5, 0, 1, 0),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 3, 15, 3, 30)
					{
						new WaveCurve(1, 5, 0, 2, 5),
						new WaveCurve(5, 5, 0, 5, 5),
					},
				}
			}
		});

		//level 19
		Waves.Add(new WaveConfig()
		{
			LevelName = "level19",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 19's opening wave holds three gates. In its second wave, the Hammer
					// gate has no curves while the SawMachine gate has two.
					new WaveGate(MonsterKind.Ent, 0, 0, 3, 30, 1, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
					},
					new WaveGate(MonsterKind.RevoGirl, 1, 0, 3, 30, 1, 10)
					{
						new WaveCurve(1, 3, 0, 3, 5),
						new WaveCurve(3, 3, 0, 5, 5),
					},
					new WaveGate(MonsterKind.Druid, 1, 0, 3, 30, 1, 10)
					{
						new WaveCurve(1, 3, 0, 3, 5),
						new WaveCurve(3, 3, 0, 5, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.Hammer, 1, 0, 3, 20, 1, 30),
					new WaveGate(MonsterKind.SawMachine, 0, 0, 3, 30, 1, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
				}
			}
		});

		//level 20
		Waves.Add(new WaveConfig()
		{
			LevelName = "level20",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// The three gates in level 20's first wave share the same numbers and curves
					// and differ only in MonsterKind.
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 30, 1, 30)
					{
						new WaveCurve(1, 3, 0, 2, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 3, 30, 1, 30)
					{
						new WaveCurve(1, 3, 0, 2, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
					new WaveGate(MonsterKind.DeathBall, 0, 0, 3, 30, 1, 30)
					{
						new WaveCurve(1, 3, 0, 2, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.SawMachine, 0, 0, 3, 15, 1, 30),
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 15, 3, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
				}
			}
		});

		//level 21
		Waves.Add(new WaveConfig()
		{
			LevelName = "level21",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 21 opens with four gates in one wave and has three waves in all. Its
					// last wave mixes a curve-less SawMachine gate with gates that have curves.
					new WaveGate(MonsterKind.DeathBall, 0, 0, 3, 30, 1, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 3, 30, 1, 30)
					{
						new WaveCurve(1, 3, 0, 2, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
					new WaveGate(MonsterKind.Ent, 0, 0, 3, 30, 1, 30)
					{
						new WaveCurve(1, 3, 0, 2, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 30, 1, 30)
					{
						new WaveCurve(1, 3, 0, 2, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.Druid, 0, 0, 3, 20, 3, 30)
					{
						new WaveCurve(1, 5, 0, 3, 5),
						new WaveCurve(5, 5, 0, 3, 5),
					},
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 15, 2, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
					new WaveGate(MonsterKind.DeathBall, 0, 0, 3, 15, 3, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 20, 2, 30)
					{
						new WaveCurve(1, 5, 0, 3, 5),
						new WaveCurve(5, 5, 0, 3, 5),
					},
					new WaveGate(MonsterKind.SawMachine, 0, 0, 3, 15, 1, 30),
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 15, 1, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
				},
			}
		});

		//level 22
		Waves.Add(new WaveConfig()
		{
			LevelName = "level22",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 22 has three waves of mixed RevoGirl, SawMachine and Hammer gates. The
					// Hammer gate in its second wave passes 0 as its sixth argument.
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 30, 2, 30)
					{
						new WaveCurve(1, 3, 0, 1, 5),
						new WaveCurve(3, 3, 0, 1, 5),
					},
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 30, 3, 30)
					{
						new WaveCurve(1, 3, 0, 3, 10),
						new WaveCurve(3, 3, 0, 3, 10),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 30, 3, 30)
					{
						new WaveCurve(1, 5, 0, 3, 5),
						new WaveCurve(5, 5, 0, 3, 5),
					},
					new WaveGate(MonsterKind.SawMachine, 0, 0, 3, 30, 1, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 30, 0, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
				},
				new Wave(40)
				{
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 3, 20, 10, 30)
					{
						new WaveCurve(1, 5, 0, 5, 5),
						new WaveCurve(5, 5, 0, 5, 5),
					},
					new WaveGate(MonsterKind.SawMachine, 0, 0, 3, 30, 2, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 30, 2, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
				},
			}
		});

		//level 23
		Waves.Add(new WaveConfig()
		{
			LevelName = "level23",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 23 opens with five gates in one wave, and its second wave is built
					// with 60. The Hammer gate in this first wave passes -5 as its sixth argument,
					// the only negative value in the file.
					new WaveGate(MonsterKind.DeathBall, 0, 0, 3, 30, 2, 60)
					{
						new WaveCurve(1, 3, 0, 1, 5),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 3, 30, 2, 60)
					{
						new WaveCurve(1, 3, 0, 3, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 30, -5, 60)
					{
						new WaveCurve(1, 3, 0, 3, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
					new WaveGate(MonsterKind.Ent, 0, 0, 3, 30, 1, 60)
					{
						new WaveCurve(1, 3, 0, 1, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
					new WaveGate(MonsterKind.Eagle, 0, 0, 3, 30, 0, 60)
					{
						new WaveCurve(1, 3, 0, 1, 5),
						new WaveCurve(3, 3, 0, 2, 5),
					},
				},
				new Wave(60)
				{
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 15, 0, 30)
					{
						new WaveCurve(1, 5, 0, 1, 5),
						new WaveCurve(5, 5, 0, 1, 5),
					},
					new WaveGate(MonsterKind.Eagle, 0, 0, 3, 30, 0, 30)
					{
						new WaveCurve(1, 5, 0, 2, 5),
						new WaveCurve(5, 5, 0, 2, 5),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 3, 30, 5, 30)
					{
						new WaveCurve(1, 5, 0, 5, 5),
						new WaveCurve(5, 5, 0, 5, 5),
					},
				},
			}
		});

		//level 24
		Waves.Add(new WaveConfig()
		{
			LevelName = "level24",
			Waves = new List<Wave>()
			{
				new Wave(0)
				{
					// Level 24 is the last entry and the longest: seven waves, each after the
					// first built with 30, holding 1, 2, 3, 4, 4, 3 and 4 gates in turn. Every
					// gate in it holds exactly one curve.
					new WaveGate(MonsterKind.DeathBall, 0, 0, 2, 15, 10, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.DeathBall, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.DeathBall, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
					new WaveGate(MonsterKind.Ent, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.DeathBall, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
					new WaveGate(MonsterKind.Druid, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
					new WaveGate(MonsterKind.Ent, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 2, 10, 10, 10)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.Druid, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
					new WaveGate(MonsterKind.Ent, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
					new WaveGate(MonsterKind.RevoGirl, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
					new WaveGate(MonsterKind.Eagle, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 5, 0),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.Ent, 0, 0, 2, 10, 7, 20)
					{
						new WaveCurve(1, 2, 0, 3, 0),
					},
					new WaveGate(MonsterKind.Eagle, 0, 0, 2, 10, 10, 20)
					{
						new WaveCurve(1, 2, 0, 3, 0),
					},
					new WaveGate(MonsterKind.Hammer, 0, 0, 2, 10, 7, 20)
					{
						new WaveCurve(1, 2, 0, 3, 0),
					},
				},
				new Wave(30)
				{
					new WaveGate(MonsterKind.Ent, 0, 0, 2, 5, 10, 20)
					{
						new WaveCurve(1, 2, 0, 3, 0),
					},
					new WaveGate(MonsterKind.Eagle, 0, 0, 2, 10, 5, 20)
					{
						new WaveCurve(1, 2, 0, 3, 0),
					},
					new WaveGate(MonsterKind.Hammer, 0, 0, 3, 10, 5, 20)
					{
						new WaveCurve(1, 3, 0, 3, 0),
					},
					new WaveGate(MonsterKind.SawMachine, 0, 0, 3, 10, 5, 20)
					{
						new WaveCurve(1, 3, 0, 3, 0),
					},
				}
			}
		});
	}

	/// <summary>
	/// Finds a level's config by a linear scan of Waves in insertion order. For example, "level05"
	/// is the sixth entry (after "game" and level01 to level04), so it is returned on the sixth
	/// comparison. A name that matches nothing makes the loop run through all 25 entries and return
	/// null.
	/// </summary>
	public static WaveConfig GetConfig(string name)
	{
		// A foreach over a List throws InvalidOperationException if Waves is changed while the
		// loop runs.
		foreach (var waveConfig in Waves)
		{
			// String == compares ordinally and is case-sensitive, so "Level01" does not match
			// "level01". A null name matches no entry whose LevelName is non-null, which holds for
			// every entry added in the constructor.
			if (waveConfig.LevelName == name)
			{
				// Returning on the first hit means an earlier entry hides any later entry with the
				// same name.
				return waveConfig;
			}
		}

		// Reached only when no entry matches, so callers must handle a null result.
		return null;
	}

	/// <summary>
	/// Builds a new SpellWaveConfig on every call by forwarding the three arguments unchanged. It
	/// neither reads nor adds to Waves, so spell schedules are not kept in the table that GetConfig
	/// searches.
	/// </summary>
	public static SpellWaveConfig SpellWaveConfig(SpellKind spellKind, float startTime, float interval)
	{
		return new SpellWaveConfig(spellKind, startTime, interval);
	}
}
