/*
 * Fires one projectile from this object's position at the target's hit point on each Play, and
 * Stop does nothing.
 */
using System;
using UnityEngine;

public class MobAnimatorLaunchProjectile : MobAnimatorAbstractEffect
{
	public Projectile rocketPrefab;

	public SoundPool hitSound;

	public float speed;

	public bool keepProjectile;

	public Vector3 defaultOffset;

	public Vector3 initialProjectileSpeed = Vector3.zero;

	internal Spell spell;

	public override void Play(MobAnimator parent, Attackable target)
	{
		if (target != null)
		{
			Projectile projectile = (Projectile)UnityEngine.Object.Instantiate(this.rocketPrefab);
			// initialProjectileSpeed is rotated by the attacker's rotation, so it is given in the
			// attacker's local space.
			projectile.ManualStart(base.transform.position, target.hitTarget, this.speed, target, this.hitSound.GetRandomSound(), this.keepProjectile, this.spell, parent.GetAttackable().transform.rotation * this.initialProjectileSpeed);
		}
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
	}
}
