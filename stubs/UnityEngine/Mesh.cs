// Stand-in for UnityEngine.Mesh and UnityEngine.MeshFilter (Unity engine, not available here).
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];

		public int[] triangles = new int[0];
		public Bounds bounds;

		// As in Unity, the vertices are copied in and out.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = (Vector3[])value.Clone(); }
		}

		public void RecalculateBounds()
		{
			bounds = new Bounds();
			if (m_Vertices.Length == 0)
				return;
			bounds = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices)
				bounds.Encapsulate(v);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}
