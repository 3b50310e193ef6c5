// Stand-in for UnityEngine.Bounds (Unity engine, not available here).
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }
		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		// Slab test; distance along the ray to the entry point (0 when the origin is inside).
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 lo = min, hi = max;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (System.Math.Abs(d) < 1E-08f)
				{
					if (o < lo[i] || o > hi[i]) { distance = 0f; return false; }
					continue;
				}
				float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > near) near = t1;
				if (t2 < far) far = t2;
			}
			distance = near < 0f ? 0f : near;
			return near <= far && far >= 0f;
		}

		// World box of a local box under a transform: scaled and moved, rotation not applied.
		internal static Bounds FromLocal(Transform t, Vector3 center, Vector3 size)
		{
			size = Vector3.Scale(size, t.lossyScale);
			return new Bounds(t.TransformPoint(center), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
		}

		public override string ToString() { return string.Format("Center: {0}, Extents: {1}", center, extents); }
	}
}
