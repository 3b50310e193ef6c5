using UnityEngine;

/// <summary>
/// A button spell whose effect a script supplies (PlayerClass.AddCustomSpell): no caster, no
/// target; EnqueueCallback runs when the player queues it, EffectCallback when it fires.
/// </summary>
public class CustomSpell : Spell
{
	public delegate void Callback();

	internal Callback EffectCallback;
	internal Callback EnqueueCallback;

	public override bool WantsTarget {
		get { return false; }
	}

	public override bool RequiresCaster {
		get { return false; }
	}

	public override bool CheckCaster(bool isAutomatic = false)
	{
		return true;
	}

	public override bool CanBeTargeted(Attackable victim)
	{
		return false;
	}

	internal override bool IsBetterTarget(Attackable a, Attackable b)
	{
		return false;
	}

	protected internal override void Effect(Vector3 casterPosition, Vector3 targetPosition, Attackable theTarget)
	{
		if (EffectCallback != null) {
			EffectCallback();
		}
	}

	public override bool OnEnqueue(int queueSize)
	{
		if (EnqueueCallback != null) {
			EnqueueCallback();
		}
		return queueSize == 0;
	}
}
