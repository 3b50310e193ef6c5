/// <summary>
/// Turns this object's light on while the effect plays and off on Stop.
/// </summary>
public class MobAnimatorLightOnShoot : MobAnimatorAbstractEffect
{
	public override void Play(MobAnimator parent, Attackable target)
	{
		base.light.enabled = true;
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
		base.light.enabled = false;
	}
}
