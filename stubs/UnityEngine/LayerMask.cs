// Stand-in for UnityEngine.LayerMask (Unity engine, not available here). Knows Unity's built-in
// layer names; a name the project settings would add gives -1, as an unknown name does in Unity.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			return System.Array.IndexOf(s_Names, layerName);
		}
	}
}
