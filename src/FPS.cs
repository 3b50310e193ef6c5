using UnityEngine;

/// <summary>
/// Frame rate over the last half second of real time, for the level console.
/// </summary>
public class FPS : MonoBehaviour
{
	internal string stringFPS = string.Empty;

	private int frames;
	private float since;

	private void Update()
	{
		frames++;
		float now = Time.realtimeSinceStartup;
		if (now - since >= 0.5f)
		{
			stringFPS = (frames / (now - since)).ToString("F1");
			frames = 0;
			since = now;
		}
	}
}
