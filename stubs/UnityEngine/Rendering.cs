// Stand-in for UnityEngine's renderers: Renderer, SpriteRenderer, MeshRenderer, LineRenderer
// (Unity engine, not available here). They hold the values set on them; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_Material;

		public Material sharedMaterial;
		public int sortingOrder;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// As in Unity, the first read makes this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					sharedMaterial = m_Material;
				}
				return m_Material;
			}
			set { m_Material = value; sharedMaterial = value; }
		}

		// Seen by a camera: enabled, active, and its centre inside an enabled camera's view of its layer.
		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return false;
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
				{
					Vector3 p = c.WorldToScreenPoint(bounds.center);
					if (c.enabled && (c.cullingMask & (1 << gameObject.layer)) != 0 && p.z >= c.nearClipPlane && c.pixelRect.Contains(p))
						return true;
				}
				return false;
			}
		}

		// World bounds of what is drawn: a point at the object's position when nothing is.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds { get { return sprite != null ? Bounds.FromLocal(transform, sprite.bounds.center, sprite.bounds.size) : base.bounds; } }
	}

	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				return filter != null && filter.sharedMesh != null ? Bounds.FromLocal(transform, filter.sharedMesh.bounds.center, filter.sharedMesh.bounds.size) : base.bounds;
			}
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public void SetVertexCount(int count) { System.Array.Resize(ref m_Positions, count); }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
	}
}
