// Stand-in for UnityEngine.RaycastHit (Unity engine, not available here).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
	}
}
