using System.Collections.Generic;

/// <summary>
/// One wave: gates that all open together, Delay seconds after the previous wave opened.
/// </summary>
public class Wave : List<WaveGate>
{
	public int Delay;

	public Wave(int delay)
	{
		Delay = delay;
	}
}
