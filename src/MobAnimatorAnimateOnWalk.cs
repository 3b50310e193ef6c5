/// <summary>
/// Plays this object's Animation while the walking flag is set and stops it when the flag is
/// cleared. With useWalkTypeFilter on, a walk start is ignored unless the last type given to
/// WalkType equals walkingType, and then base.Walking is skipped too.
/// </summary>
public class MobAnimatorAnimateOnWalk : MobAnimatorEmpty
{
    public SpellKind walkingType;
    public bool useWalkTypeFilter = false;

    SpellKind currentWalkType;

    public override void WalkType(SpellKind spell)
    {
        currentWalkType = spell;
        base.WalkType(spell);
    }

    public override bool Walking
    {
        set
        {
            if (value)
            {
                if (currentWalkType != walkingType && useWalkTypeFilter)
                {
                    return;
                }
                animation.Play();
            }
            else
            {
                animation.Stop();
            }
            base.Walking = value;
        }
    }
}
