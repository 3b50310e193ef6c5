// Stand-in for UnityEngine.LayerMask (Unity engine, not available here). Knows Unity's built-in
// layer names; a name the project settings would add gives -1, as an unknown name does in Unity.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public int value;

		public static int NameToLayer(string layerName)
		{
			return System.Array.IndexOf(s_Names, layerName);
		}

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.value = intVal; return m; }
	}
}
