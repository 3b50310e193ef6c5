// Stand-in for UnityEngine.SystemInfo (Unity engine, not available here): no graphics device, so
// graphics values are those Unity reports without one; the rest describes this machine.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int processorCount { get { return System.Environment.ProcessorCount; } }
	}
}
