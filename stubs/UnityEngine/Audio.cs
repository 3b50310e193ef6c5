// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener (Unity engine, not available
// here). Nothing is heard: a source holds its settings and is playing until its clip would end.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Placeholder clips hold no samples.
		public float length { get { return 0f; } }
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_End;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		public bool isPlaying { get { return m_Playing && (loop || Time.realtimeSinceStartup < m_End); } }

		public void Play()
		{
			m_Playing = clip != null;
			m_End = Time.realtimeSinceStartup + (clip != null ? clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f) : 0f);
		}

		public void Stop() { m_Playing = false; }

		public void PlayOneShot(AudioClip clip) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
