/*
 * A MobAnimator whose hooks all do nothing. State is 0, FitsFloat is false and the named GetFloat
 * is 0. Subclasses override only the hooks they need, and their base calls land here and have no
 * effect.
 */
using UnityEngine;

public class MobAnimatorEmpty : MobAnimator
{
    public override int CurrentState
    {
        get { return 0; }
    }
    /// <summary>
    /// Empty; overrides such as those in the emit effects call this through base without any
    /// effect.
    /// </summary>
    public override void Casting(SpellKind spell, bool isShooting)
    {
    }

    public override void Shooting(SpellKind spell, bool isShooting, Attackable target = null)
    {
    }

    public override void CurrentSpell(SpellKind spell)
    {
    }

    public override void WalkType(SpellKind spell)
    {
    }

    public override void UnderEffect(SpellKind effect, bool isUnderEffect)
    {
    }

    public override bool SeeTarget
    {
        set
        {
        }
    }

    public override bool Walking
    {
        set
        {
        }
    }

    public override bool Fight
    {
        set
        {
        }
    }

    public override bool Running
    {
        set
        {
        }
    }

    public override bool Idle
    {
        set
        {
        }
    }

    public override bool Death
    {
        set
        {
        }
    }

    public override int Direction
    {
        set
        {
        }
    }

    public override int Level
    {
        set
        {
        }
    }

    public override void Reset()
    {
    }

    public override void AimAt(Vector3?target)
    {
    }

    public override bool FitsFloat(string paramName, float value)
    {
        return false;
    }

    /// <summary>
    /// Same result as the base version for names; the hashed overload keeps the base version.
    /// </summary>
    public override float GetFloat(string s)
    {
        return 0;
    }
}
