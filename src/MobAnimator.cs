/*
 * Defines the set of animation hooks, such as state flags, spell casting and shooting, effects and
 * aiming, that concrete animators implement. ManualStart stores the owner and an optional parent
 * animator. GetAttackable walks up the parent chain to find the owning unit. The virtual members
 * give defaults: no fading, float values of 0 and events that always report true.
 */
using UnityEngine;

public abstract class MobAnimator : Script
{
    protected MobAnimator parent;

    protected Attackable attackable;

    public abstract int CurrentState { get; }

    public abstract void Casting(SpellKind spell, bool isShooting);
    public abstract void Shooting(SpellKind spell, bool isShooting, Attackable target = null);
    public abstract void CurrentSpell(SpellKind spell);
    public abstract void WalkType(SpellKind spell);
    public abstract void UnderEffect(SpellKind effect, bool isUnderEffect);
    public abstract bool SeeTarget { set; }
    public abstract bool Walking { set; }
    public abstract bool Fight { set; }
    public abstract bool Running { set; }
    public abstract bool Idle { set; }
    public abstract bool Death { set; }
    public abstract int Direction { set; }
    public abstract int Level { set; }
    public abstract void Reset();
    public abstract void AimAt(Vector3?target);
    public abstract bool FitsFloat(string paramName, float value);

    public virtual void ManualStart(Monster monster, Attackable ownerAttackable, MobAnimator parentAnimator)
    {
        parent = parentAnimator;
        attackable = ownerAttackable;
    }

    /// <summary>
    /// Uses its own owner first, then asks the parent recursively. Example: a child with no owner
    /// whose parent has one returns the parent's. The root of a chain without one returns null.
    /// </summary>
    public Attackable GetAttackable()
    {
        if (attackable != null)
        {
            return attackable;
        }
        if (parent != null)
        {
            return parent.GetAttackable();
        }
        return null;
    }

    public virtual bool IsFading()
    {
        return false;
    }

    public virtual float GetFloat(string s)
    {
        return 0;
    }

    public virtual float GetFloat(int hash)
    {
        return 0;
    }

    /// <summary>
    /// Reports every event as fired unless overridden.
    /// </summary>
    public virtual bool GetEvent(string eventName)
    {
        return true;
    }
}
