// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, TextureWrapMode and Sprite (Unity
// engine, not available here). Textures are blank: they keep only their size.
namespace UnityEngine
{
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public TextureWrapMode wrapMode;

		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Reads the size from a PNG header; other data leaves the texture as it is, as in Unity
		// (which then shows a placeholder).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
				return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public void Release() { }
	}

	public class Sprite : Object
	{
		Bounds m_Bounds;

		// Local bounds in world units: the rect's pixels over pixelsPerUnit, around the pivot.
		public Bounds bounds { get { return m_Bounds; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite s = new Sprite();
			Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
			s.m_Bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size);
			return s;
		}
	}
}
