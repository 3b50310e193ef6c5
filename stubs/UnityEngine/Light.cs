// Stand-in for UnityEngine.Light (Unity engine, not available here).
namespace UnityEngine
{
	public class Light : Behaviour
	{
	}
}
