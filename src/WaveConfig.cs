/*
 * Plain data pairing a level name with its list of waves.
 */
using System.Collections.Generic;

public class WaveConfig
{
    public string LevelName;
    public List<Wave> Waves;
}
