// Stand-in for UnityEngine.Time: game-loop time stepped by StandIn/PlayerLoop.cs (fixed frame length).
// timeScale scales deltaTime and time only; realtimeSinceStartup is unscaled loop time, so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		// summed in double so that N frames of 1/N s make exactly one second
		internal static double s_Time, s_UnscaledTime;
		internal static float s_DeltaTime, s_UnscaledDeltaTime;
		internal static int s_FrameCount;

		public static float timeScale { get; set; } = 1f;

		public static float time
		{
			get { return (float)s_Time; }
		}

		public static float deltaTime
		{
			get { return s_DeltaTime; }
		}

		public static float unscaledTime
		{
			get { return (float)s_UnscaledTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)s_UnscaledTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		internal static void Advance(float _frameTime)
		{
			s_UnscaledDeltaTime = _frameTime;
			s_UnscaledTime += _frameTime;
			s_DeltaTime = _frameTime * timeScale;
			s_Time += s_DeltaTime;
			s_FrameCount++;
		}

		internal static void Reset()
		{
			s_Time = s_UnscaledTime = 0;
			s_DeltaTime = s_UnscaledDeltaTime = 0f;
			s_FrameCount = 0;
			timeScale = 1f;
		}
	}
}
