// Stand-in for UnityEngine.Collider2D and UnityEngine.BoxCollider2D (Unity engine, not available
// here). They give world bounds for Physics2D.OverlapPointAll.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center;
		public Vector2 size = Vector2.one;

		public override Bounds bounds { get { return Bounds.FromLocal(transform, center, new Vector3(size.x, size.y, 0f)); } }
	}
}
