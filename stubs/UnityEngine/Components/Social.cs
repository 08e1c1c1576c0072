// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the active platform (a local one until, e.g.,
// Google Play Games activates itself) signs a local player in at once; reports and boards are printed.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> _callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}

	internal class LocalPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> _callback)
			{
				authenticated = true;
				_callback(true);
			}
		}

		public ILocalUser localUser { get; } = new LocalUser();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new LocalPlatform();

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string _achievementID, double _progress, Action<bool> _callback)
		{
			Debug.Log("[Social] ReportProgress " + _achievementID + " " + _progress);
			_callback(true);
		}

		public static void ReportScore(long _score, string _board, Action<bool> _callback)
		{
			Debug.Log("[Social] ReportScore " + _score + " on " + _board);
			_callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("[Social] would open the leaderboard UI");
		}
	}
}
