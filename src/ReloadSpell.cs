/*
 * Refills a steam cannon hero's energy to its maximum after a delay taken from the owner's
 * ReloadSpeed skill value. At start it registers itself with the container's SteamShot spell,
 * which refuses to cast while the reloading flag is set. CheckCaster decides when a reload is
 * allowed: a manual cast whenever energy is below maximum, an automatic one only when energy can
 * no longer pay for one steam shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Reloads steam cannon heroes.
class ReloadSpell : Spell
{
    /// <summary>
    /// Set by Effect and cleared when the delayed refill finishes or the spell is cancelled;
    /// SteamShot reads it to block shooting.
    /// </summary>
    internal bool reloading = false;

    public override void ManualStart(SpellContainer spellContainer, PlayerClass player, Attackable caster, MobAnimator animator)
    {
        base.ManualStart(spellContainer, player, caster, animator);
        var steamShotSpell = (SteamShot) spellContainer.Get(SpellKind.SteamShot);
        if (steamShotSpell != null) {
            steamShotSpell.reloadSpell = this;
        }
    }

    #region Useless stuff
    public override bool WantsTarget
    {
        get { return false; }
    }

    public override bool RequiresCaster
    {
        get { return true; }
    }

    public override bool CanBeTargeted(Attackable victim)
    {
        return true;
    }

    protected internal override void Effect(Vector3 casterPosition, Vector3 targetPosition, Attackable theTarget)
    {
        reloading = true;
        // Started by name so that Cancel can stop it with the same string.
        StartCoroutine("ReloadWithDelay");
    }
    #endregion

    private IEnumerator ReloadWithDelay()
    {
        var customReloadSpeed = caster.player.sessionPlayer.GetSkillValue(SkillKind.ReloadSpeed);
        yield return new WaitForSeconds(customReloadSpeed);
        caster.SetEnergy(caster.config.MaxEnergy);
        reloading = false;
    }

    internal override bool IsBetterTarget(Attackable a, Attackable b)
    {
        return false;
    }

    public override void Cancel()
    {
        base.Cancel();
        this.StopCoroutine("ReloadWithDelay");
        reloading = false;
    }

    public override bool CheckCaster(bool isAutomatic = false)
    {      
        // The caster must carry a HeroAi; it is resolved from the caster given at start.
        var hero = caster != null ? caster.GetComponent<HeroAi>() : null;
        if (hero == null) {
            return false;
        }

        var attackable = hero.GetComponent<Attackable>();
        if (attackable == null) {
            return false;
        }

        caster = attackable;

        if ( !reloading && base.CheckCaster(isAutomatic)) {
            if ( !isAutomatic ) {
                // The 0.0001 margin keeps a float that is almost full from counting as not full,
                // e.g. energy 9.99995 of max 10 gives 10.00005, which is not below 10, so no
                // reload.
                return attackable.Energy + 0.0001f < attackable.config.MaxEnergy;
            } else {
                var shot = attackable.monster.SpellContainer.Get(SpellKind.SteamShot);
                if (shot != null){
                    return attackable.Energy + 0.0001f < shot.CastCost[ResourceType.Energy];
                }
            }
        }

        return false;
    }
}
