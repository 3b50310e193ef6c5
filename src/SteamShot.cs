/*
 * Hero default attack whose damage grows with consecutive shots: each shot advances a counter
 * capped at maxShotLevel, and damage is multiplied by 1 + (shot − 1) × damageKoef. If no shot
 * comes within timeBetweenShots, Update resets the counter to zero. It refuses to cast while the
 * container's ReloadSpell is reloading, and slows the caster during the cast.
 */
using System.Collections;
using UnityEngine;

public class SteamShot : HeroDefaultSpell
{
    public float timeBetweenShots;

    public float damageKoef;

    public int maxShotLevel;

    /// <summary>
    /// Taken from the prefab config at start; it drives both the animator spell kind and which cost
    /// CastCost returns.
    /// </summary>
    private SpellKind currentSpellKind;

    private GameResources shotCostResources;

    internal ReloadSpell reloadSpell;

    private int lastShotNumber;

    private float lastShot;

    public override bool RequiresCaster
    {
        get{ return true; }
    }

    public override bool WantsTarget
    {
        get { return false; }
    }

    public override void ManualStart(SpellContainer spellContainer, PlayerClass player, Attackable caster, MobAnimator animator)
    {
        base.ManualStart(spellContainer, player, caster, animator);
        reloadSpell = spellContainer.Get(SpellKind.SteamReload) as ReloadSpell;
        currentSpellKind = prefabConfig.SpellKind;
    }

    protected internal override void Effect(Vector3 effectPosition, Vector3 victimPosition, Attackable theTarget)
    {
        base.Effect(effectPosition, victimPosition, theTarget);
        lastShot = Time.time;
        lastShotNumber = GetCurrentShotNumber();

        if (listener != null) {
            listener.SetSpellStage(lastShotNumber);
        }
    }

    protected override float GetBaseAttackDamage()
    {
        // Example: damageKoef 0.25, previous shot number 2, maxShotLevel 5: the current shot is 3,
        // so base damage × 1.5.
        return base.GetBaseAttackDamage() * (1 + (GetCurrentShotNumber() - 1) * damageKoef);
    }

    public override int GetNeededShotCountToKill(Attackable victim)
    {
        // Simulates shots by advancing lastShotNumber between GetDamage calls as a real shot
        // would, counting until total damage exceeds HP, then restores the real counter.
        int temp = lastShotNumber;
        int count = 0;
        float damage = 0;

        while (damage <= victim.HP) {
            damage += GetDamage(victim);
            lastShotNumber = GetCurrentShotNumber();
            count++;
        }

        lastShotNumber = temp;

        return count;
    }

    private void Update()
    {
        // Resets the counter once timeBetweenShots has passed since the last shot, e.g. last shot
        // at 10 s with a 1.5 s window resets from 11.5 s on.
        if (lastShot + timeBetweenShots < Time.time) {
            lastShotNumber = 0;
            if (listener != null) {
                listener.SetSpellStage(lastShotNumber);
            }
        }
    }

    private int GetCurrentShotNumber()
    {
        return Mathf.Min(lastShotNumber + 1, maxShotLevel);
    }

    public override bool OnManualDequeue()
    {
        return false;
    }

    public override GameResources CastCost
    {
        get
        {
            if (currentSpellKind == SpellKind.SteamShot) {
                return base.CastCost;
            } else {
                return shotCostResources;
            }
        }
    }

    IEnumerator StopShootingCoroutine()
    {
        // Delays switching off the shooting animation; SpellAction restarts this coroutine by name
        // on every shot, so it ends only after 0.2 s without a new shot.
        yield return new WaitForSeconds(0.2f);
        if (animator != null) {
            animator.Shooting(animatorSpellKind, false);
        }
    }

    protected override void StopShooting()
    {
        // Only releases the container for the next spell; ending the animation is left to
        // StopShootingCoroutine.
        spellContainer.AllowNextSpell = true;
    }

    protected override IEnumerator SpellAction(Attackable target)
    {
        
        if (spellState != SpellState.Casting && caster != null) {
            StopShooting();
            yield break;
        }

        animator.Casting(animatorSpellKind, false);

        if(!this.caster.IsAlive()){
            this.Cancel();
            yield break;
        }

        animator.Shooting(animatorSpellKind, true);

        StopCoroutine("StopShootingCoroutine");
        StartCoroutine("StopShootingCoroutine");

        // The argument is replaced by the caster monster's current target; if that is missing or
        // outside the firing angle, the shot still fires at the caster's own position with no
        // victim, so the counter still advances.
        target = caster.monster.currentTarget;
        if (target != null && IsInAngle(target.transform)) {
            Effect(caster.transform.position, target.transform.position, target);
        }
        else {
            Effect(caster.transform.position, caster.transform.position, null);
        }

        if (!CheckCaster())
            yield break;

        // Slows the caster to 0.8 of its speed, passing CooldownDelay plus CastTime as the
        // modifier's time argument.
        var m = this.monster.graphTraveler.AddSpeedModifier(0.8f, config.CooldownDelay + config.CastTime);

        // Cooldown for attack preparation.
        yield return StartCoroutine(DoCooldown());

        // Before attack, recheck resources.
        if (!CheckCaster())
            yield break;

        monster.graphTraveler.Speed.RemoveModifier(m);
    }

    public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> ToPopup(SpellLevelConfig currentConfig, SpellKind kind)
    {
        var results = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();

        toList("AttackDamage", currentConfig.AttackDamage, results);

        return results;
    }

    public override SpellKind animatorSpellKind
    {
        get
        {
            return this.currentSpellKind;
        }
    }

    public override bool CheckCaster(bool isAutomatic = false)
    {
        if (base.CheckCaster(isAutomatic)) {

            // Get the reloadSpell instance
            if (reloadSpell == null) {
                reloadSpell = spellContainer.Get(SpellKind.SteamReload) as ReloadSpell;
            }

            // Spell is reloading, spell cant be casted.
            if (reloadSpell != null && reloadSpell.reloading) {
                return false;
            }
            return true;
        }
        return false;
    }
}
