using UnityEngine;

/// <summary>
/// Closes a dialog object: a short fade, then it is destroyed.
/// </summary>
public class SimpleDialog : MonoBehaviour
{
	public void Close()
	{
		TweenAlpha.Begin(gameObject, 0.2f, 0f);
		Destroy(gameObject, 0.2f);
	}
}
