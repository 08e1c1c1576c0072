// Stand-in for UnityEngine.Debug: log lines go to stdout (warnings "[Warning] ", errors "[Error] "); a release build
// unless PlayerLoop.SetDebugBuild makes it a development build.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		internal static bool s_DebugBuild;

		public static bool isDebugBuild
		{
			get { return s_DebugBuild; }
		}

		public static void Log(object _message)
		{
			Console.WriteLine(_message ?? "Null");
		}

		public static void LogWarning(object _message)
		{
			Console.WriteLine("[Warning] " + (_message ?? "Null"));
		}

		public static void LogError(object _message)
		{
			Console.WriteLine("[Error] " + (_message ?? "Null"));
		}

		public static void LogErrorFormat(string _format, params object[] _args)
		{
			LogError(string.Format(_format, _args));
		}

		public static void LogException(Exception _exception)
		{
			LogError(_exception);
		}
	}
}
