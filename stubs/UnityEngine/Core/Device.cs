// Stand-in for the device side of UnityEngine: Screen (1280x720), SystemInfo, QualitySettings (the
// project's levels low/medium/high), Handheld (activity indicator: nothing shown).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "StandIn"; }
		}

		public static int systemMemorySize
		{
			get { return 4096; }
		}
	}

	public static class QualitySettings
	{
		public static string[] names
		{
			get { return new[] { "low", "medium", "high" }; }
		}

		public static void SetQualityLevel(int _index)
		{
		}
	}

	public enum AndroidActivityIndicatorStyle
	{
		Small
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle _style)
		{
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}
	}
}
