using UnityEngine;

/// <summary>
/// Base for unit build spells that need no caster or target and may appear in the queue more than
/// once.
/// </summary>
public abstract class UnitBuildSpell : Spell 
{
    internal MonsterKind monsterKind;

    internal MonsterSpawnDelegate monsterDelegate;

    private bool autoEnqueue;

    public delegate void MonsterSpawnDelegate(Monster monster);

    public override bool AllowDuplication
    {
        get
        {
            return true;
        }
    }

    public override bool WantsTarget
    {
        get { return false; }
    }

    public override bool RequiresCaster
    {
        get { return false; }
    }

    public override bool CanBeTargeted(Attackable victim)
    {
        return false;
    }

    internal override bool IsBetterTarget(Attackable a, Attackable b)
    {
        return false;
    }

    //Monster needs some preparation time.
    public override float NextAttackTime
    {
        get
        {
            //HACK: This method is used inin different places where THE own NextAttackTime should be read.
            //This HACK will return a fake number which prevents units builded from the same spells not to be built
            //simultaneously. One of these places is spellContainer.AllowNextSpell which stops the caster to build something
            //else (an mine) before the this release will init all spells as new somewhere else.
            //If this method will return teh real time this will prevent the caster to build anything in the queue, but
            //prevents the spell being enqueued again if the queue size goes to 0. The solution would be the spell should have
            // two flags: is alive in the queue and wants to be autoenqueued.
            return delayTillNextAttack;
        }
        set
        {
            delayTillNextAttack = value;
        }
    }

    public override bool OnEnqueue(int queueSize)
    {
        autoEnqueue = GlobalSetup.AllowAutoBuildUnits;
        // Enqueue is accepted only into an empty queue, and the auto-build setting is captured at
        // that moment.
        return queueSize == 0;
    }

    public override bool OnManualDequeue()
    {
        // A manual removal turns off re-enqueueing for this spell.
        autoEnqueue = false;
        return base.OnManualDequeue();
    }

    public override void OnAutoDequeue()
    {
        // With auto-build captured on, the spell puts itself back in the queue before base dequeue
        // handling.
        if (autoEnqueue){
            spellContainer.Enqueue(this);
        }
        base.OnAutoDequeue();
    }

    public override string ToString()
    {
        return base.name + " " + monsterKind;
    }

    public override bool CheckCaster(bool isAutomatic = false)
    {
        // Build spells have no caster to check, so this check always passes.
        return true;
    }

}
