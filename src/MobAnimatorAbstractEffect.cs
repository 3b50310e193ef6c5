using UnityEngine;

/// <summary>
/// Contains effect executed then spell starts and finished
/// </summary>
public abstract class MobAnimatorAbstractEffect : Script
{
    /// <summary>
    /// Play and Stop are called with the animator that owns the effect and the target, which may be
    /// null.
    /// </summary>
    public abstract void Play(MobAnimator parent, Attackable target);
    public abstract void Stop(MobAnimator parent, Attackable target);
}
