// Stand-in for UnityEngine.ParticleSystem (Unity engine, not available here). No particles live:
// it holds its settings and whether it plays.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.isPlaying = true;
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.isPlaying = false;
		}

		public void Emit(int count) { }

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}
	}
}
