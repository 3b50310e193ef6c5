/*
 * Draws chain lightning hop by hop. previousTarget links consecutive Play calls: the first hop
 * spawns an explosion on the target, parented to it and destroyed after duration, and draws the
 * bolt from this effect's transform. Each later hop draws from the previous target's hit object. A
 * null target or Stop resets the chain. Example: Play(A), Play(B), Play(C) gives bolts self→A, A→B
 * and B→C, with one explosion at A. Each bolt is destroyed after 0.5 s.
 */
using UnityEngine;


public class MobAnimatorChainLightning : MobAnimatorAbstractEffect
{
    public Transform Explosion;
    public LightningBolt LightningBolt;
    public float duration = 0.2f;

    Attackable previousTarget = null;

    public override void Play(MobAnimator parent, Attackable target = null)
    {
        // An inactive effect ignores the call and keeps its chain state.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (target == null)
        {
            previousTarget = null;
            return;
        }

        Transform prevoiusPosition;
        if (previousTarget == null)
        {
            previousTarget = target;
            // target explosion
            Transform target_FX = Instantiate(Explosion, target.transform.position, Quaternion.identity) as Transform;
            target_FX.parent = target.transform;
            Destroy(target_FX.gameObject, duration);

            // self
            prevoiusPosition = transform;
        }
        else
        {
            // prev target
            prevoiusPosition = previousTarget.hitTarget.transform;
            previousTarget = target;
        }

        Vector3 damageZoneOffset = target.damageZoneOffset;
        GameObject damagheGameObject = target.hitTarget;

        // The bolt starts at the target's hit point plus its damage zone offset and is parented to
        // the hit object so it follows the target.
        Transform lightning = Instantiate(LightningBolt.transform, damagheGameObject.transform.position + damageZoneOffset, Quaternion.identity) as Transform;
        lightning.parent = damagheGameObject.transform;
        LightningBolt lightningScript = lightning.GetComponent<LightningBolt>();

        lightningScript.ManualStart(prevoiusPosition, Vector3.zero);


        Destroy(lightning.gameObject, 0.5f);
    }

    public override void Stop(MobAnimator parent, Attackable target = null)
    {
        previousTarget = null;
    }
}

/// <summary>
/// Same chaining as above, without the active check. It builds one LightningEffect prefab that
/// receives both end transforms, the offset and duration.
/// </summary>
class MobAnimatorCheapChainLightning : MobAnimatorAbstractEffect
{
    public Transform Explosion;
    public Transform lightningPrefab;
    public float duration = 0.2f;

    Attackable previousTarget = null;

    public override void Play(MobAnimator parent, Attackable target)
    {
        if (target == null)
        {
            previousTarget = null;
            return;
        }

        Transform prevoiusPosition;
        if (previousTarget == null)
        {
            previousTarget = target;
            // target explosion
            Transform target_FX = Instantiate(Explosion, target.transform.position, Quaternion.identity) as Transform;
            target_FX.parent = target.transform;
            Destroy(target_FX.gameObject, duration);

            // self
            prevoiusPosition = transform;
        }
        else
        {
            // prev target
            prevoiusPosition = previousTarget.hitTarget.transform;
            previousTarget = target;
        }

        Transform lightning = Instantiate(lightningPrefab) as Transform;
        lightning.GetComponent<LightningEffect>().ManualStart(
            prevoiusPosition.transform,
            target.hitTarget.transform,
            target.damageZoneOffset,
            duration);

        Destroy(lightning.gameObject, 0.5f);
    }

    public override void Stop(MobAnimator parent, Attackable target)
    {
        previousTarget = null;
    }
}
