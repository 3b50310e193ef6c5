/*
 * Bursts all child particle systems on each hit, scaled by the hp argument, and shows an optional
 * smoke child that Update hides when its timer ends.
 */
using UnityEngine;

public class Blood : DamageEffectPrefab
{
	ParticleSystem[] emitters;
	Transform smoke;
	public float smokeTime = 0.2f;

	Timer timer;
	void Awake()
	{
		emitters = GetComponentsInChildren<ParticleSystem>();
		smoke = transform.FindChild("PoisonSmoke");
		if(smoke != null)
		{
			smoke.gameObject.SetActive(false);
		}
	}

	public override void Make (Transform target, float hp)
	{
		if(smoke != null)
		{
			smoke.gameObject.SetActive(true);
			timer = new Timer(smokeTime);
		}

		foreach (ParticleSystem ps in emitters)
		{
			if(ps != null)
			{
				// hp 50 emits 2 particles; hp 10 is clamped up to 1 and hp 200 down to 5.
				ps.Emit(Mathf.Clamp((int)(hp / 20), 1, 5));
			}
		}
	}

	void Update()
	{
		if(smoke != null && timer != null && timer.IsEnded())
			smoke.gameObject.SetActive(false);
	}
}
