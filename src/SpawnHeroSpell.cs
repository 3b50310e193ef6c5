/*
 * Aimed spell that either spawns the player's hero at the aimed graph position when no living hero
 * exists, or sends the existing hero moving there. Activation records whether the hero was dead,
 * and Update cancels the spell if that changes while it is still active. After a spawn the
 * cooldown waits until the spawned hero dies; a move starts a zero cooldown right away.
 */
using System.Collections;
using UnityEngine;

public class SpawnHeroSpell : AimSpell
{
   
    public MonsterKind MonsterKind = MonsterKind.SteamHero;

    private Monster hero;

    private bool spawn;

    private bool activeSpell;

    public override bool CanCast(bool automatic = false)
    {
        return base.CanCast(automatic);
    }

    public override void Activated()
    {
        // Remembered so that Update can notice the hero dying or reviving while the player is
        // still aiming.
        this.spawn = this.IsHeroDead();
        this.activeSpell = true;
        base.Activated();
    }

    protected override void OnCast(GraphPosition graphPosition)
    {
        hero = player.AddHero(graphPosition.a);
        hero.graphTraveler.SetGraphPosition(graphPosition);
        hero.GetComponent<HeroAi>().spawnPosition = graphPosition;
        hero.defaultTarget = graphPosition.a;
        StopShooting();
        spellState = SpellState.Idle;
    }

    protected override IEnumerator SpellAction(Attackable target)
    {
        if (aimPoint == null) {
            Debug.LogError("Aimpoint is null when calling callTheBomb. Are you X-root?");             
            yield break;
        }

        if (aimPoint != null) {
            Destroy(aimPoint.gameObject);
            aimPoint = null;
        }

        aimPosition = null;
        activeSpell = false;

        if (spellState != SpellState.Casting) {
            yield break;
        }

        if (IsHeroDead()) {
            OnCast(graphPosition);
        } else {
            player.Hero.StartMove(graphPosition);
            StartCoroutine(DoCooldown(0));
            yield break;
        }
        yield return StartCoroutine(WaitForHeroDeath());
    }

    private IEnumerator WaitForHeroDeath()
    {
        // Yields one frame at a time; the cooldown below starts only after the spawned hero is
        // destroyed or no longer alive.
        while (hero != null && hero.IsAlive()) {
            yield return null;
        }

        this.CastTimeEnded = null;
        yield return StartCoroutine(DoCooldown(null));
    }

    private void Update()
    {
        // If the hero died or came alive while the spell is active.
        if ( this.activeSpell && this.spawn != this.IsHeroDead()) {
            this.activeSpell = false;
            this.ActionIsAllowed = true;
            this.Cancel();
        }
    }

    private bool IsHeroDead()
    {
        return player.Hero == null || !player.Hero.IsAlive();
    }
}
