/*
 * A damage-over-time buff that does not stack: TryAdd refreshes an existing buff of the same type,
 * raising its rate if the new one is higher, or else spawns a networked buff object, starts it and
 * attaches it to the owner. Each frame it deals damage but never takes the owner below minHpLeft.
 */
using UnityEngine;

public class DamageOverTimeNonStack : Buff
{
	float damageOverTimePerSecond;
	float minHpLeft;
	
	public static bool TryAdd (DamageOverTimeNonStack prefab, float damagePerSecond, float minHpLeft, float duration, Attackable owner, BuffType type, PlayerClass attacker)
	{
		if (owner.buffs.HasBuff(type))
		{
			Buff buff = owner.buffs.GetFirstBuff(type);
			// The refresh sets a new expiry from now, which can be shorter than the time that was
			// left.
			buff.expireTime = Time.time + duration;
			
			DamageOverTimeNonStack damageOverTime = (DamageOverTimeNonStack)buff;
			if (damageOverTime != null && damageOverTime.damageOverTimePerSecond < damagePerSecond)
			{
				damageOverTime.damageOverTimePerSecond = damagePerSecond;
			}
			
			// false means no new buff object was made.
			return false;
		}		
		else
		{
			Transform newBuff = NetworkLogic.NetworkInstantiate(prefab.transform);
			DamageOverTimeNonStack damageOverTime = newBuff.GetComponent<DamageOverTimeNonStack>();
			if (damageOverTime.ManualStart(damagePerSecond, minHpLeft, duration, owner, type, attacker))
			{
				damageOverTime.NetworkStart(owner, duration);
				damageOverTime.FollowOwner(damageOverTime.transform, owner);
				owner.AddBuff(damageOverTime);
				return true;
			}
			else
			{
				NetworkLogic.NetworkDestroy(damageOverTime.gameObject);
				return false;
			}
		}
	}
	
	public override void DestroyBuff()
	{
		NetworkLogic.NetworkDestroy(gameObject);
	}
	
	
	public bool ManualStart(float damagePerSecond, float minHpLeft, float duration, Attackable owner, BuffType type, PlayerClass anEnemy)
	{
		ManualStart(owner, anEnemy);
		this.type = type;
		expireTime = duration + Time.time;
		damageOverTimePerSecond = damagePerSecond;
		this.owner = owner;
		this.minHpLeft = minHpLeft;
		return true;
	}
	
	internal override void ManualUpdate ()
	{
		if (owner.IsAlive())
		{
			float damage = damageOverTimePerSecond * Time.deltaTime;
			// The tick is clamped at the floor: HP 12, floor 10, tick 5 deals 2; once HP sits at
			// the floor, ticks stop.
			if (owner.HpWithAccumulator - damage < minHpLeft)
			{
				damage = owner.HpWithAccumulator - minHpLeft;
			}
			
			if (damage > 0)
			{
				owner.Hit(damage, DamageEffect.None, null, enemy);
			}
		}
	}
	
	/// <summary>
	/// Skips the base OnExpired call and only removes itself.
	/// </summary>
	internal override void OnOwnerDied ()
	{
		owner.buffs.RemoveBuff(this);
	}
}
