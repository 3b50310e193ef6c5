// Stand-in for UnityEngine.ParticleSystem (Unity engine, not available here). No particles live:
// it holds its settings.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public Color startColor = Color.white;
		public void Play(bool withChildren = true) { }
		public void Stop(bool withChildren = true) { }
		public void Emit(int count) { }
	}
}
