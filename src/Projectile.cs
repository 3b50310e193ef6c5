using UnityEngine;

/// <summary>
/// A shot's flight (the hit itself is the spell's): it leaves with its initial velocity, turns
/// toward the target while flying at speed, plays the hit sound on arrival and is removed, or
/// sticks to the target for a while when kept.
/// </summary>
public class Projectile : MonoBehaviour
{
	const float Turn = 5f;
	const float KeepTime = 3f;
	const float MaxFlightTime = 5f;

	GameObject target;
	Vector3 lastTargetPosition;
	Vector3 velocity;
	float speed;
	AudioClip hitSound;
	bool keepProjectile;
	float endTime;
	bool arrived;

	public void ManualStart(Vector3 position, GameObject hitTarget, float flightSpeed, Attackable targetAttackable, AudioClip sound, bool keep, Spell spell, Vector3 initialSpeed)
	{
		transform.position = position;
		target = hitTarget;
		lastTargetPosition = hitTarget != null ? hitTarget.transform.position : targetAttackable.Position;
		speed = flightSpeed;
		hitSound = sound;
		keepProjectile = keep;
		velocity = initialSpeed;
		endTime = Time.time + MaxFlightTime;
		arrived = false;
	}

	void Update()
	{
		if (arrived) return;
		if (target != null) {
			lastTargetPosition = target.transform.position;
		}
		Vector3 toTarget = lastTargetPosition - transform.position;
		float step = speed * Time.deltaTime;
		if (toTarget.magnitude <= Mathf.Max(step, 0.05f) || Time.time > endTime) {
			Arrive();
			return;
		}
		velocity = Vector3.Lerp(velocity, toTarget.normalized * speed, Mathf.Clamp01(Turn * Time.deltaTime));
		Vector3 move = velocity * Time.deltaTime;
		if (move.sqrMagnitude > 0.000001f) {
			transform.rotation = Quaternion.LookRotation(move);
		}
		transform.position += move.magnitude > toTarget.magnitude ? toTarget : move;
	}

	void Arrive()
	{
		arrived = true;
		transform.position = lastTargetPosition;
		if (hitSound != null) {
			SdUtils.PlaySound(hitSound);
		}
		if (keepProjectile && target != null) {
			transform.parent = target.transform;
			Destroy(gameObject, KeepTime);
		} else {
			Destroy(gameObject);
		}
	}
}
