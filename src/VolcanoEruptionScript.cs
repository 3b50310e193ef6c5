/*
 * After InitialDelay, erupts Special1 times (rounded), each time emitting one particle, mirroring
 * that emission to other network peers, scheduling a delayed sound, and hitting each attackable
 * returned for the player's enemies within AttackRange2 that fits the config category and passes
 * InRange. Victims also get a burning damage-over-time effect when EffectDuration is positive.
 * After the last eruption and delayBeforeDestroy seconds, the object is destroyed over the
 * network.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VolcanoEruptionScript : MassAttackScript
{

    public DamageOverTimeNonStack effectPrefab;

    public SoundPool AttackSound;

    public ParticleSystem particlesToStop;

    public float delayBeforeDestroy = 5;

    public float SoundDelay = 1.5f;

    public override void ManualStart(SpellLevelConfig config, PlayerClass player)
    {
        StartCoroutine(Action(config, player));
    }

    IEnumerator Action(SpellLevelConfig config, PlayerClass player)
    {
        yield return new WaitForSeconds(InitialDelay);

        Vector3 center = transform.position;
        // The count comes from Special1, e.g. 3.4 rounds to three eruptions, spaced
        // DelayBetweenShots apart.
        for (int i = 0; i < Mathf.RoundToInt(config.Special1); i++) {

            particlesToStop.Emit(1);
            NetworkEmit();
            StartCoroutine(PlaySoundIn());

            foreach (var victim in The.Cells.GetAttackablesInRange(player.Enemies, transform.position, config.AttackRange2)) {
                if (config.FitCategory(player, victim) && InRange(config, victim, center)) {

                    // The small threshold treats a near-zero duration as no effect.
                    if (config.EffectDuration > 0.0001f) {
                        DamageOverTimeNonStack.TryAdd(effectPrefab, config.EffectPower, 0, config.EffectDuration, victim, BuffType.Burning, player);
                    }

                    victim.HitWithConfig(config, player);
                }
            }

            yield return new WaitForSeconds(DelayBetweenShots);
        }

        yield return new WaitForSeconds(delayBeforeDestroy);
        NetworkLogic.NetworkDestroy(gameObject);

    }

    private void NetworkEmit()
    {
        //RPC called only on clients since the host emited the particles already.
        if (NetworkLogic.IsNetworkGame()) {
            networkView.RPC("NetworkEmitRPC", RPCMode.Others);
        }
    }

    [RPC]
    public void NetworkEmitRPC()
    {
        // Peers only replay particle and sound; the hits happen in Action on the peer that runs
        // it.
        particlesToStop.Emit(1);
        StartCoroutine(PlaySoundIn());
    }

    private IEnumerator PlaySoundIn()
    {
        yield return new WaitForSeconds(SoundDelay);
        AttackSound.Play(gameObject);
    }

}
