/*
 * Emits countOfEmits particles once per cast, when the parent animator's float named eventName
 * rises above limit. A Casting call with isShooting true re-arms it.
 */
using System;
using Random = System.Random;

class MobAnimatorEmitOnCurve : MobAnimatorEmpty
{
    public string eventName = string.Empty;
    public float limit = 0;
    public int countOfEmits = 1;

    /// <summary>
    /// Starts false, so one burst can fire even before the first cast.
    /// </summary>
    bool emitted = false;

    void Start()
    {
        // With no event name set, the component only logs an error.
        if (eventName == string.Empty)
        {
            UnityEngine.Debug.LogError("EventName is not set at " + name);
        }
    }

    public override void Casting(SpellKind spell, bool isShooting)
    {
        base.Casting(spell, isShooting);
        if (isShooting)
        {
            emitted = false;
        }
    }

    void Update()
    {
        if (!emitted)
        {
            float value = parent.GetFloat(eventName);
            // After emitting, it waits for the next shooting cast rather than firing again each
            // frame while the value stays high.
            if (value > limit)
            {

                particleSystem.Emit(countOfEmits);
                emitted = true;
            }
        }
    }
}
