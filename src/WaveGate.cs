using System.Collections.Generic;

/// <summary>
/// Monsters of one kind leaving one gate in Groups groups, GroupDelay seconds apart. The curves
/// say how many monsters each group holds; without curves a group is one monster. LevelAdd is
/// added to the monsters' level, and Reward is paid when the wave is called before its time.
/// </summary>
public class WaveGate : List<WaveCurve>
{
	public MonsterKind MonsterKind;
	/// <summary>
	/// Index into the level's GraphInfo.Gates.
	/// </summary>
	public int Gate;
	/// <summary>
	/// Index into the gate node's paths.
	/// </summary>
	public int Path;
	public int Groups;
	public int GroupDelay;
	public int LevelAdd;
	public int Reward;
	/// <summary>
	/// Spell that comes with the gate and its level; no gate in the setup has one yet.
	/// </summary>
	public SpellWaveConfig Spell;
	public int SpellLevel;

	public WaveGate(MonsterKind monsterKind, int gate, int path, int groups, int groupDelay, int levelAdd, int reward, SpellWaveConfig spell = null, int spellLevel = 1)
	{
		MonsterKind = monsterKind;
		Gate = gate;
		Path = path;
		Groups = groups;
		GroupDelay = groupDelay;
		LevelAdd = levelAdd;
		Reward = reward;
		Spell = spell;
		SpellLevel = spellLevel;
	}
}
