using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The spells of one caster (a unit, a building) or of a player (hero spells, unit building).
/// Holds the shared cooldowns per group, the cast queue and the default attack, and tells its
/// listener (the bottom panel) about spells shown in the UI joining or leaving.
/// </summary>
public class SpellContainer
{
	readonly Attackable caster;
	readonly MobAnimator animator;
	internal PlayerClass Player;

	readonly List<Spell> spells = new List<Spell>();
	readonly List<Spell> queue = new List<Spell>();
	readonly Dictionary<SpellCooldownGroup, float> nextAttackTime = new Dictionary<SpellCooldownGroup, float>();
	ISpellContainerListener listener;

	internal Spell DefaultSpell;
	internal readonly Dictionary<MonsterKind, UnitBuildSpell> UnitBuildSpells = new Dictionary<MonsterKind, UnitBuildSpell>();
	/// <summary>False while a spell plays its cast, so the caster starts no other.</summary>
	internal bool AllowNextSpell = true;

	public SpellContainer(Attackable caster, MobAnimator animator, PlayerClass player)
	{
		this.caster = caster;
		this.animator = animator;
		Player = player;
	}

	public IEnumerable<Spell> allSpells {
		get { return spells; }
	}

	public void SetListener(ISpellContainerListener newListener)
	{
		listener = newListener;
		if (listener != null) {
			foreach (var spell in spells.ToArray()) {
				if (spell.config.ShowInUI) {
					listener.SpellAdded(spell);
				}
			}
		}
	}

	/// <summary>
	/// Builds the level config of each spell and adds it; configs whose prefab is missing are
	/// skipped. Spells whose rate of fire comes from a skill read the player's skill value.
	/// </summary>
	public void AddSpells(IEnumerable<SpellConfig> configs, MonsterKind monsterKind, int level, bool canBeDefault, int monsterLevel)
	{
		if (configs == null) return;
		foreach (var config in configs) {
			var levelConfig = config.MakeLevel(level, monsterLevel);
			if (config.CooldownFromSkill != SpellSkillKind.None && Player != null && Player.sessionPlayer != null) {
				levelConfig.SetShotPerMinute(Player.sessionPlayer.GetSkillValue(config.CooldownFromSkill));
			}
			AddSpell(levelConfig, PrefabLibrary.GetSpellPrefabConfig(config.SpellKind), canBeDefault);
		}
	}

	public Spell AddSpellByKind(SpellKind spellKind, int level, MonsterKind monsterKind, int monsterLevel)
	{
		return AddSpell(SpellsSetup.GetSpellLevelConfig(spellKind, monsterKind, level, monsterLevel), PrefabLibrary.GetSpellPrefabConfig(spellKind), false);
	}

	/// <summary>
	/// Makes a copy of the spell prefab, under the caster when there is one.
	/// </summary>
	public Spell AddSpell(SpellLevelConfig config, SpellPrefabConfig prefabConfig, bool canBeDefault)
	{
		if (prefabConfig == null) return null;
		var transform = (Transform)Object.Instantiate(prefabConfig.transform);
		if (caster != null) {
			transform.parent = caster.transform;
			transform.localPosition = Vector3.zero;
		}
		var spell = transform.GetComponent<Spell>();
		spell.config = config;
		spell.prefabConfig = transform.GetComponent<SpellPrefabConfig>();
		AddSpellRaw(spell, canBeDefault);
		return spell;
	}

	/// <summary>
	/// Adds a spell whose config is already set. The first default attack added with canBeDefault
	/// becomes DefaultSpell.
	/// </summary>
	public void AddSpellRaw(Spell spell, bool canBeDefault)
	{
		spell.ManualStart(this, Player, caster, animator);
		spells.Add(spell);
		if (canBeDefault && DefaultSpell == null && spell.config.DefaultAttack) {
			DefaultSpell = spell;
		}
		var unitBuildSpell = spell as UnitBuildSpell;
		if (unitBuildSpell != null) {
			UnitBuildSpells[unitBuildSpell.monsterKind] = unitBuildSpell;
		}
		if (listener != null && spell.config.ShowInUI) {
			listener.SpellAdded(spell);
		}
	}

	public Spell Get(SpellKind spellKind)
	{
		foreach (var spell in spells) {
			if (spell.spellKind == spellKind) {
				return spell;
			}
		}
		return null;
	}

	public bool CanCast()
	{
		return AllowNextSpell && (caster == null || caster.IsAlive());
	}

	public bool IsCasting()
	{
		foreach (var spell in spells) {
			if (spell.IsCasting()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The absolute time from which spells of the group may cast again.
	/// </summary>
	public float GetDelayTillNextAttack(SpellCooldownGroup group)
	{
		float time;
		return nextAttackTime.TryGetValue(group, out time) ? time : float.NegativeInfinity;
	}

	public void SetDelayTillNextAttack(SpellCooldownGroup group, float time)
	{
		nextAttackTime[group] = time;
	}

	/// <summary>
	/// Seconds until the default attack (or, without one, any spell) may cast again; 0 when it can.
	/// </summary>
	public float GetDelayTillNextAttack()
	{
		float next = DefaultSpell != null ? DefaultSpell.NextAttackTime : GetDelayTillNextAttack(SpellCooldownGroup.Global);
		return Mathf.Max(0, next - Time.time);
	}

	public int GetQueueSize(Spell spell)
	{
		int count = 0;
		foreach (var queued in queue) {
			if (queued == spell) {
				count++;
			}
		}
		return count;
	}

	public bool Enqueue(Spell spell)
	{
		int size = GetQueueSize(spell);
		if (size > 0 && !spell.AllowDuplication) {
			return false;
		}
		if (!spell.OnEnqueue(size)) {
			return false;
		}
		queue.Add(spell);
		return true;
	}

	public Spell Dequeue()
	{
		if (queue.Count == 0) {
			return null;
		}
		var spell = queue[0];
		queue.RemoveAt(0);
		return spell;
	}

	/// <summary>
	/// A queued spell leaves the queue if it allows it; otherwise a running cast is cancelled.
	/// </summary>
	public void Cancel(Spell spell)
	{
		int index = queue.LastIndexOf(spell);
		if (index >= 0 && spell.OnManualDequeue()) {
			queue.RemoveAt(index);
			return;
		}
		if (spell.IsCasting() && spell.config.CanCancelCast) {
			spell.Cancel();
		}
	}

	/// <summary>
	/// Casts the first queued spell once it can cast; spells aiming at a touch or a target go
	/// through the UI, the others cast on their own.
	/// </summary>
	public void TryCastQueuedSpell()
	{
		if (queue.Count == 0) return;
		var spell = queue[0];
		if (spell == null) {
			queue.RemoveAt(0);
			return;
		}
		if (!spell.CanCast()) return;
		queue.RemoveAt(0);
		spell.OnAutoDequeue();
		if (spell.RequiresTouchInput == TouchInputKind.None && !spell.WantsTarget) {
			spell.Cast(null);
		} else if (Player == The.Players.Local && The.ui != null) {
			The.ui.TryCastSpell(spell);
		}
	}

	/// <summary>
	/// Forgets every spell (the caster is going away with them).
	/// </summary>
	public void RemoveAll()
	{
		foreach (var spell in spells.ToArray()) {
			if (spell != null) {
				spell.StopAllCoroutines();
				if (listener != null) {
					listener.SpellRemoved(spell);
				}
			}
		}
		spells.Clear();
		queue.Clear();
		UnitBuildSpells.Clear();
		DefaultSpell = null;
	}

	public void DestroyAll()
	{
		var all = spells.ToArray();
		RemoveAll();
		foreach (var spell in all) {
			if (spell != null) {
				Object.Destroy(spell.gameObject);
			}
		}
	}
}
