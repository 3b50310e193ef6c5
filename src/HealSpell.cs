using System.Collections;
using UnityEngine;

/// <summary>
/// A unit's spell on friends (the druid's heal): cast on a hurt friend in range, it heals up to
/// SplashMaxMonsterCount hurt friends within AttackRange of it by EffectPower, spread over
/// EffectDuration seconds. With no friend hurt there is no target, so the caster walks on.
/// </summary>
public class HealSpell : AttackSpell
{
	public override bool CanBeTargeted(Attackable victim)
	{
		return base.CanBeTargeted(victim) && victim.HP < victim.MaxHP;
	}

	protected internal override void Effect(Vector3 casterPosition, Vector3 targetPosition, Attackable theTarget)
	{
		int count = 0;
		foreach (var friend in The.Cells.GetAttackablesInRange(TargetPlayers.ToArray(), targetPosition, config.AttackRange)) {
			if (!CanBeTargeted(friend)) continue;
			if (config.SplashMaxMonsterCount > 0 && count >= config.SplashMaxMonsterCount) break;
			StartCoroutine(Heal(friend));
			count++;
		}
	}

	IEnumerator Heal(Attackable friend)
	{
		for (int second = 0; second < config.EffectDuration; second++) {
			friend.AddHP(config.EffectPower / config.EffectDuration);
			yield return new WaitForSeconds(1);
		}
	}
}
