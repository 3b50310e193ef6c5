/*
 * The base composite animator. ManualStart finds every MobAnimator beneath this object, starts
 * each one with this as its parent, and records it. Every state setter and method after that
 * forwards the same call to each recorded child, skipping entries that are null or destroyed. The
 * composite itself keeps no animation state: CurrentState is 0, and IsFading and FitsFloat return
 * false. ManualStart must run before any forwarding, and ManualReset empties the list until
 * ManualStart runs again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobAnimatorSimplePassthrow : MobAnimator
{
	protected Monster monster;

	private List<MobAnimator> childAnimators = new List<MobAnimator>();

	public override int CurrentState
	{
		get
		{
			return 0;
		}
	}

	public override void WalkType(SpellKind spell)
	{
		foreach (MobAnimator mobAnimator in this.childAnimators)
		{
			// Destroyed children compare equal to null in Unity, so they stay in the list but are
			// skipped.
			if (mobAnimator != null)
			{
				mobAnimator.WalkType(spell);
			}
		}
	}

	public override void UnderEffect(SpellKind effect, bool isUnderEffect)
	{
		foreach (MobAnimator mobAnimator in this.childAnimators)
		{
			if (mobAnimator != null)
			{
				mobAnimator.UnderEffect(effect, isUnderEffect);
			}
		}
	}

	public override bool SeeTarget
	{
		set
		{
			foreach (MobAnimator mobAnimator in this.childAnimators)
			{
				if (mobAnimator != null)
				{
					mobAnimator.SeeTarget = value;
				}
			}
		}
	}

	public override bool Walking
	{
		set
		{
			foreach (MobAnimator mobAnimator in this.childAnimators)
			{
				if (mobAnimator != null)
				{
					mobAnimator.Walking = value;
				}
			}
		}
	}

	public override bool Fight
	{
		set
		{
			foreach (MobAnimator mobAnimator in this.childAnimators)
			{
				if (mobAnimator != null)
				{
					mobAnimator.Fight = value;
				}
			}
		}
	}

	public override bool Running
	{
		set
		{
			foreach (MobAnimator mobAnimator in this.childAnimators)
			{
				if (mobAnimator != null)
				{
					mobAnimator.Running = value;
				}
			}
		}
	}

	public override bool Idle
	{
		set
		{
			foreach (MobAnimator mobAnimator in this.childAnimators)
			{
				if (mobAnimator != null)
				{
					mobAnimator.Idle = value;
				}
			}
		}
	}

	public override bool Death
	{
		set
		{
			foreach (MobAnimator mobAnimator in this.childAnimators)
			{
				if (mobAnimator != null)
				{
					mobAnimator.Death = value;
				}
			}
		}
	}

	public override int Direction
	{
		set
		{
			foreach (MobAnimator mobAnimator in this.childAnimators)
			{
				if (mobAnimator != null)
				{
					mobAnimator.Direction = value;
				}
			}
		}
	}

	public override int Level
	{
		set
		{
			foreach (MobAnimator mobAnimator in this.childAnimators)
			{
				if (mobAnimator != null)
				{
					mobAnimator.Level = value;
				}
			}
		}
	}

	public override void Casting(SpellKind spell, bool isShooting)
	{
		foreach (MobAnimator mobAnimator in this.childAnimators)
		{
			if (mobAnimator != null)
			{
				mobAnimator.Casting(spell, isShooting);
			}
		}
	}

	public override void Shooting(SpellKind spell, bool isShooting, Attackable target = null)
	{
		foreach (MobAnimator mobAnimator in this.childAnimators)
		{
			if (mobAnimator != null)
			{
				mobAnimator.Shooting(spell, isShooting, target);
			}
		}
	}

	public override void CurrentSpell(SpellKind spell)
	{
		foreach (MobAnimator mobAnimator in this.childAnimators)
		{
			if (mobAnimator != null)
			{
				mobAnimator.CurrentSpell(spell);
			}
		}
	}

	public void ManualReset()
	{
		// Only the list is cleared; the children keep their own state.
		this.childAnimators.Clear();
	}

	public override void Reset()
	{
		// With no monster, reset finishes with no notice sent.
		if (this.monster != null)
		{
			this.monster.FinishReset();
		}
	}

	public override void ManualStart(Monster monster, Attackable attackable, MobAnimator parent)
	{
		this.monster = monster;
		this.parent = parent;
		this.attackable = attackable;
		// The search runs from each direct child downward, so this object's own components are not
		// picked up.
		for (int i = 0; i < base.gameObject.transform.childCount; i++)
		{
			Transform child = base.gameObject.transform.GetChild(i);
			// Passing true also collects components on inactive objects, so hidden effects are
			// started and still get calls.
			MobAnimator[] componentsInChildren = child.GetComponentsInChildren<MobAnimator>(true);
			foreach (MobAnimator mobAnimator in componentsInChildren)
			{
				// Each child is started with this object as its parent before it joins the list.
				mobAnimator.ManualStart(monster, attackable, this);
			}
			// The list is added to, not replaced, so running ManualStart again without ManualReset
			// adds the same children a second time.
			this.childAnimators.AddRange(componentsInChildren);
		}
	}

	public override void AimAt(Vector3? target)
	{
		foreach (MobAnimator mobAnimator in this.childAnimators)
		{
			if (mobAnimator != null)
			{
				mobAnimator.AimAt(target);
			}
		}
	}

	public override bool IsFading()
	{
		return false;
	}

	public override bool FitsFloat(string paramName, float value)
	{
		return false;
	}
}
