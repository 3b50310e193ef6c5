// Stand-in for UnityEngine.Physics and UnityEngine.Physics2D (Unity engine, not available here):
// rays and points are tested against the enabled colliders of active objects.
namespace UnityEngine
{
	public static class Physics
	{
		const int IgnoreRaycastLayer = 2;

		// Nearest collider along the ray, as Unity's default mask (all but "Ignore Raycast") sees it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				float d;
				if (c.enabled && c.gameObject.layer != IgnoreRaycastLayer && c.Raycast(ray, out d) && d < best)
				{
					best = d;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			var hits = new System.Collections.Generic.List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType(typeof(Collider2D)))
			{
				Bounds b = c.bounds;
				if (c.enabled && point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y)
					hits.Add(c);
			}
			return hits.ToArray();
		}
	}
}
