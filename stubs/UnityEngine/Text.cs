// Stand-in for UnityEngine.Font, UnityEngine.TextMesh and UnityEngine.TextAsset (Unity engine,
// not available here).
namespace UnityEngine
{
	public class Font : Object
	{
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public float characterSize = 1f;
	}

	public class TextAsset : Object
	{
		public byte[] bytes = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}
}
