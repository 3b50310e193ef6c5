// Stand-in for UnityEngine's 3D colliders: Collider, BoxCollider, MeshCollider (Unity engine, not
// available here). They give world bounds and answer rays for Physics.Raycast.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// Distance along the ray to the first hit, if any.
		internal virtual bool Raycast(Ray ray, out float distance) { return bounds.IntersectRay(ray, out distance); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return Bounds.FromLocal(transform, center, size); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		public override Bounds bounds
		{
			get { return sharedMesh != null ? Bounds.FromLocal(transform, sharedMesh.bounds.center, sharedMesh.bounds.size) : base.bounds; }
		}

		// Ray against each triangle of the mesh in world space (Moller-Trumbore).
		internal override bool Raycast(Ray ray, out float distance)
		{
			distance = float.PositiveInfinity;
			if (sharedMesh == null)
				return false;
			Vector3[] v = sharedMesh.vertices;
			int[] t = sharedMesh.triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = transform.TransformPoint(v[t[i]]);
				Vector3 e1 = transform.TransformPoint(v[t[i + 1]]) - a, e2 = transform.TransformPoint(v[t[i + 2]]) - a;
				Vector3 p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				if (Mathf.Abs(det) < 1E-08f)
					continue;
				Vector3 s = ray.origin - a;
				float u = Vector3.Dot(s, p) / det;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(ray.direction, q) / det;
				float d = Vector3.Dot(e2, q) / det;
				if (u >= 0f && w >= 0f && u + w <= 1f && d >= 0f && d < distance)
					distance = d;
			}
			return distance < float.PositiveInfinity;
		}
	}
}
