// Stand-in for UnityEngine.ScriptableObject (Unity engine, not available here).
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
