/*
 * Every frame, reads the parent animator's HitEvent value. While it is above 0.01, it plays the
 * named clip, or the default clip when no name is set.
 */
using System;
using Random = System.Random;

class MobAnimatorCurveShotEvent : MobAnimatorEmpty
{
    public string animationName;

    void Update()
    {
        // parent is assigned in ManualStart, which must run before updates read it.
        float curv = parent.GetFloat("HitEvent");
        if (curv > 0.01)
        {
            if (animationName != string.Empty)
            {
                animation.Play(animationName);
            }
            else
            {
                animation.Play();
            }
        }
    }
}
