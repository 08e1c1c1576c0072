// Stand-in for UnityEngine.Application and its enums. Paths live under the player's data folder
// (PlayerLoop.SetDataPath); the language comes from LC_ALL/LANG; Quit goes to PlayerLoop.Quit.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer,
		LinuxEditor,
		LinuxPlayer,
		OSXEditor,
		OSXPlayer,
		PS4,
		Switch,
		WebGLPlayer,
		WindowsEditor,
		WindowsPlayer,
		XboxOne,
		tvOS
	}

	public enum SystemLanguage
	{
		Chinese,
		Dutch,
		English,
		French,
		German,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Russian,
		Spanish,
		ChineseSimplified,
		ChineseTraditional
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		internal static string s_DataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		internal static string s_Version = "1.0.0";
		internal static bool s_Offline;

		public static string persistentDataPath
		{
			get { return Folder(s_DataPath); }
		}

		public static string streamingAssetsPath
		{
			get { return Folder(Path.Combine(s_DataPath, "StreamingAssets")); }
		}

		// so that dataPath + "/../x" stays inside the data folder
		public static string dataPath
		{
			get { return Folder(Path.Combine(s_DataPath, "Data")); }
		}

		static string Folder(string _path)
		{
			Directory.CreateDirectory(_path);
			return _path;
		}

		public static string version
		{
			get { return s_Version; }
		}

		public static string identifier
		{
			get { return "com.standin.meowcare"; }
		}

		/// <summary>
		/// This is fixed at LinuxPlayer whatever machine runs the stub, while Unity reports the
		/// real platform.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Only s_Offline decides this here; Unity reports the device's actual network state.
		/// </summary>
		public static NetworkReachability internetReachability
		{
			get { return s_Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(lang))
					lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				switch (lang.Length >= 2 ? lang.Substring(0, 2).ToLowerInvariant() : "")
				{
					case "de": return SystemLanguage.German;
					case "fr": return SystemLanguage.French;
					case "nl": return SystemLanguage.Dutch;
					case "it": return SystemLanguage.Italian;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					case "zh": return lang.Contains("TW") || lang.Contains("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
					default: return SystemLanguage.English;
				}
			}
		}

		/// <summary>
		/// The stub only prints the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string _url)
		{
			Console.WriteLine("[OpenURL] " + _url);
		}

		public static void Quit()
		{
			PlayerLoop.Quit();
		}
	}
}
