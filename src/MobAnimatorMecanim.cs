/*
 * Maps the mob animation interface onto a Mecanim Animator found among this object's children.
 * Each override first calls the network base, which forwards to child animators and sends the
 * change to remote copies, and then writes the matching Animator parameter. Three RandomParam
 * settings feed random float parameters for death, idle and cast, refreshed on their own timers in
 * Update. Animation events come in through ShotEvent and are consumed once through GetEvent. Awake
 * must find the Animator before ManualStart and the setters use it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A serializable entry pairing an integer weight with a float value and a string value.
/// </summary>
[Serializable]
public class RandomWeight
{
	public int weight;

	public float value;

	public string stringValue;
}

public class MobAnimatorMecanim : MobAnimatorNetwork
{
	public RandomParam randomDeath;

	public RandomParam randomIdle;

	public RandomParam randomCast;

	/// <summary>
	/// The full-path state hashes can be compared with CurrentState, which reports the name hash of
	/// layer 0's current state.
	/// </summary>
	public static int idleState = Animator.StringToHash("Base Layer.Idle");

	public static int walkState = Animator.StringToHash("Base Layer.Walk");

	public static int shootState = Animator.StringToHash("Base Layer.Shoot");

	public static int castingState = Animator.StringToHash("Base Layer.Casting");

	public static int aimState = Animator.StringToHash("Base Layer.Aim");

	public static int deathState = Animator.StringToHash("Base Layer.Death");

	public static int grenadeState = Animator.StringToHash("Base Layer.Grenade");

	public static int rapidShotState = Animator.StringToHash("Base Layer.RapidShot");

	public static int HitEvent = Animator.StringToHash("HitEvent");

	private Animator anim;

	private Dictionary<string, bool> events = new Dictionary<string, bool>();

	private int direction = -1;

	private Vector3? aimLocation;

	private float aimPercent;

	private float aimSpeed;

	private bool walking;

	private bool fight;

	private bool death;

	private bool idle;

	private int level;

	private void Start()
	{
		// Each random parameter is initialised once here, before Update starts reading its timer.
		this.randomDeath.Init();
		this.randomIdle.Init();
		this.randomCast.Init();
	}

	public override void ManualStart(Monster monster, Attackable ownerAttackable, MobAnimator parent)
	{
		base.ManualStart(monster, ownerAttackable, parent);
		if (this.anim.layerCount > 1)
		{
			this.anim.SetLayerWeight(1, 1f);
		}
	}

	public override int CurrentState
	{
		get
		{
			return this.anim.GetCurrentAnimatorStateInfo(0).nameHash;
		}
	}

	public override void WalkType(SpellKind spell)
	{
		base.WalkType(spell);
		this.anim.SetInteger("WalkType", (int)spell);
	}

	public override bool SeeTarget
	{
		set
		{
			base.SeeTarget = value;
			this.anim.SetBool("See enemy", value);
		}
	}

	public override bool Walking
	{
		set
		{
			this.anim.SetBool("Walking", value);
			if (this.walking != value)
			{
				this.walking = value;
			}
			base.Walking = value;
		}
	}

	public override bool Fight
	{
		set
		{
			if (this.fight != value)
			{
				this.fight = value;
			}
			base.Fight = value;
			this.anim.SetBool("Fight", value);
		}
	}

	public override bool Running
	{
		set
		{
			base.Running = value;
			this.anim.SetBool("Running", value);
		}
	}

	public override bool Idle
	{
		set
		{
			base.Idle = value;
			if (this.idle != value)
			{
				this.idle = value;
			}
		}
	}

	public override int Level
	{
		set
		{
			this.anim.SetInteger("Level", value);
			this.level = value;
			base.Level = value;
		}
	}

	public override bool Death
	{
		set
		{
			if (this.death != value)
			{
				// The Changed trigger fires only on a real change, so setting the same value again
				// does not retrigger the transition.
				this.anim.SetTrigger("Changed");
				this.death = value;
			}
			base.Death = value;
			// The random death value is set before the Death bool, so the transition that bool
			// starts can read it.
			if (this.randomDeath != null && this.randomDeath.type != RandomParam.RandomType.Disabled && value)
			{
				this.anim.SetFloat(this.randomDeath.paramName, this.randomDeath.GetValue());
			}
			this.anim.SetBool("Death", value);
		}
	}

	public override int Direction
	{
		set
		{
			// 0, 1, 2 and 3 map to the unit vectors (1,0), (0,1), (-1,0) and (0,-1). Any other
			// value leaves DirX and DirY as they were but is still stored.
			switch (value)
			{
			case 0:
				this.anim.SetFloat("DirX", 1f);
				this.anim.SetFloat("DirY", 0f);
				break;
			case 1:
				this.anim.SetFloat("DirX", 0f);
				this.anim.SetFloat("DirY", 1f);
				break;
			case 2:
				this.anim.SetFloat("DirX", -1f);
				this.anim.SetFloat("DirY", 0f);
				break;
			case 3:
				this.anim.SetFloat("DirX", 0f);
				this.anim.SetFloat("DirY", -1f);
				break;
			}
			this.direction = value;
			base.Direction = value;
		}
	}

	public override void UnderEffect(SpellKind effect, bool isUnderEffect)
	{
		base.UnderEffect(effect, isUnderEffect);
		this.anim.SetBool("UnderEffect", isUnderEffect);
		this.anim.SetInteger("EffectType", (int)effect);
	}

	public override void Casting(SpellKind spell, bool isShooting)
	{
		base.Casting(spell, isShooting);
		// A fresh random cast value is drawn only when a cast starts.
		if (this.randomCast != null && this.randomCast.type != RandomParam.RandomType.Disabled && isShooting)
		{
			this.anim.SetFloat(this.randomCast.paramName, this.randomCast.GetValue());
		}
		this.anim.SetBool("Casting", isShooting);
		// ShootingType changes only on start, so ending a cast keeps the last type.
		if (isShooting)
		{
			this.anim.SetInteger("ShootingType", (int)spell);
		}
	}

	public override void Shooting(SpellKind spell, bool isShooting, Attackable target)
	{
		base.Shooting(spell, isShooting, target);
		this.anim.SetBool("Shooting", isShooting);
		if (isShooting)
		{
			this.anim.SetInteger("ShootingType", (int)spell);
		}
	}

	public override void CurrentSpell(SpellKind spell)
	{
		base.CurrentSpell(spell);
		this.anim.SetInteger("ShootingType", (int)spell);
	}

	public override bool IsFading()
	{
		return this.anim.IsInTransition(0);
	}

	private void Awake()
	{
		this.anim = base.GetComponentInChildren<Animator>();
	}

	public override void AimAt(Vector3? target)
	{
		this.aimLocation = target;
		if (this.aimLocation.HasValue)
		{
			// A set target starts aiming at 0.2 per second, and a null target does not stop it.
			this.aimSpeed = 0.2f;
		}
		base.AimAt(target);
	}

	private void Update()
	{
		if (this.aimSpeed > 0.01f)
		{
			// aimPercent rises by deltaTime times aimSpeed and is clamped at 1, so from 0 it
			// reaches 1 in 5 seconds.
			this.aimPercent += Time.deltaTime * this.aimSpeed;
			if (this.aimPercent > 1f)
			{
				this.aimPercent = 1f;
			}
		}
		// Each enabled random parameter gets a new value whenever its timer has ended, and the
		// timer is then restarted with that parameter's interval.
		if (this.randomIdle != null && this.randomIdle.type != RandomParam.RandomType.Disabled && this.randomIdle.updateTimer.IsEnded())
		{
			this.anim.SetFloat(this.randomIdle.paramName, this.randomIdle.GetValue());
			this.randomIdle.updateTimer = new Timer(this.randomIdle.interval);
		}
		if (this.randomCast != null && this.randomCast.type != RandomParam.RandomType.Disabled && this.randomCast.updateTimer.IsEnded())
		{
			this.anim.SetFloat(this.randomCast.paramName, this.randomCast.GetValue());
			this.randomCast.updateTimer = new Timer(this.randomCast.interval);
		}
		if (this.randomDeath != null && this.randomDeath.type != RandomParam.RandomType.Disabled && this.randomDeath.updateTimer.IsEnded())
		{
			this.anim.SetFloat(this.randomDeath.paramName, this.randomDeath.GetValue());
			this.randomDeath.updateTimer = new Timer(this.randomDeath.interval);
		}
	}

	public override float GetFloat(int hash)
	{
		return this.anim.GetFloat(hash);
	}

	public override float GetFloat(string s)
	{
		if (s == string.Empty)
		{
			// An empty name throws, and the message names this object to help find the wrong
			// setup.
			throw new Exception("param is empty at " + base.name);
		}
		return this.anim.GetFloat(s);
	}

	public override bool FitsFloat(string paramName, float value)
	{
		// True when the Animator float is at least the given value.
		return this.GetFloat(paramName) >= value;
	}

	public override void Reset()
	{
		// Each flag is cleared through its own override, so children and remote copies are reset
		// along with the Animator.
		this.Shooting(SpellKind.None, false, null);
		this.WalkType(SpellKind.None);
		this.SeeTarget = false;
		this.Walking = false;
		this.Running = false;
		this.UnderEffect(SpellKind.None, false);
		this.Casting(SpellKind.None, false);
		this.anim.SetInteger("ShootingType", 0);
		// The child list is cleared after the resets above have reached the children, and later
		// calls reach no children until ManualStart runs again.
		this.ManualReset();
		if (this.anim.GetBool("Death"))
		{
			this.anim.SetBool("Death", false);
			for (int i = 0; i < this.anim.layerCount; i++)
			{
				// Only a dead mob is sent back to Idle, and this happens on every layer.
				this.anim.Play("Idle", i, 10f);
			}
		}
		if (this.monster != null)
		{
			this.monster.FinishReset();
		}
	}

	/// <summary>
	/// Consumes a pending event: it returns true once for each event ShotEvent recorded, then false
	/// until that event is recorded again.
	/// </summary>
	public override bool GetEvent(string eventName)
	{
		if (this.events.ContainsKey(eventName))
		{
			this.events.Remove(eventName);
			return true;
		}
		return false;
	}

	public void ShotEvent(string param)
	{
		// An event that is already pending is not added again, so two calls before GetEvent count
		// as one.
		if (!this.events.ContainsKey(param))
		{
			this.events.Add(param, true);
		}
	}
}
