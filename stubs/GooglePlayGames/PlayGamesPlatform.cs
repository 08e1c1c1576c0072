// Stand-in for Google Play Games' PlayGamesPlatform: Activate makes it Social.Active; its local player signs in
// at once (Authenticate answers true) and SignOut signs out; ShowAchievementsUI prints that it would open.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform s_Instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = new PlayGamesPlatform();
				}
				return s_Instance;
			}
		}

		readonly LocalUser m_LocalUser = new LocalUser();

		public ILocalUser localUser
		{
			get { return m_LocalUser; }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration _configuration)
		{
			// The configuration is dropped here; the real plugin keeps it for sign-in.
			s_Instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void SignOut()
		{
			m_LocalUser.authenticated = false;
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[GooglePlayGames] would open the achievements UI");
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> _callback)
			{
				authenticated = true;
				_callback(true);
			}
		}
	}
}
