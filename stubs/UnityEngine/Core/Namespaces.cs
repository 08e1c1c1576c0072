// Stand-in for the small UnityEngine namespaces the game touches: Profiling (memory figures from the
// .NET heap), Analytics (the result enum), and Networking/Rendering, which the game imports but calls
// nothing from (a namespace needs a type to exist).
namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static long GetMonoHeapSizeLong()
		{
			return System.GC.GetTotalMemory(false);
		}

		public static long GetTotalReservedMemoryLong()
		{
			return System.GC.GetTotalMemory(false);
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}
}

namespace UnityEngine.Networking
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Rendering
{
	internal static class NamespaceMarker
	{
	}
}
