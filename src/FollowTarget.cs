using UnityEngine;

/// <summary>
/// Keeps an effect on its target, e.g. a buff effect on its unit; it stays where it is once the
/// target is gone.
/// </summary>
public class FollowTarget : MonoBehaviour
{
	public Transform target;

	private void LateUpdate()
	{
		if (target != null)
			transform.position = target.position;
	}
}
