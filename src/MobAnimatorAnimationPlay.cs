/*
 * Plays the named clip on this object's Animation when the effect starts. Stop does nothing, so
 * the clip runs to its end.
 */
using UnityEngine;


public class MobAnimatorAnimationPlay : MobAnimatorAbstractEffect
{
    public string animationName;

    public override void Play(MobAnimator parent, Attackable target)
    {
        animation.Play(animationName);
    }

    public override void Stop(MobAnimator parent, Attackable target)
    {
    }
}
