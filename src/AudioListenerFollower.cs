using UnityEngine;

/// <summary>
/// Keeps the audio listener's object on a target (the camera's view of the level), so sounds are
/// heard from where the player looks.
/// </summary>
public class AudioListenerFollower : MonoBehaviour
{
	public Transform target;

	private void LateUpdate()
	{
		if (target != null)
		{
			transform.position = target.position;
		}
	}
}
