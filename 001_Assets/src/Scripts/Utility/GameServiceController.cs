/*
 * Static wrapper around Unity's Social API, backed by Google Play Games. ConfigService must run
 * first to activate the Play Games platform. After that, Login, Logout and OnLoginButton manage
 * sign-in, storing the player's choice under PREFS_KEY in PlayerPrefs and the last result in
 * LogInSuccess. ReportScore and ReportAchievement send data only for an authenticated user who is
 * outside the tutorial and outside the editor.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameServiceController
{
	public const string PREFS_KEY = "play_game_services";

	private const bool SERVICE_DEBUG_MODE = false;

	public static bool LogInSuccess = false;

	private static Action<bool> of;

	/// <summary>
	/// Starts as an empty delegate, so invoking it with no subscribers does nothing.
	/// </summary>
	public static Action OnAuthenticated = delegate()
	{
	};

	public static bool Authenticated
	{
		get
		{
			return Social.Active.localUser.authenticated;
		}
	}

	/// <summary>
	/// Calls to these methods, including evaluation of their arguments, are compiled out unless
	/// DEBUG_GAMESERVICES is defined.
	/// </summary>
	[Conditional("DEBUG_GAMESERVICES")]
	public static void CustomLog(string message)
	{
		UnityEngine.Debug.Log(message);
	}

	[Conditional("DEBUG_GAMESERVICES")]
	public static void CustomLogError(string message)
	{
		UnityEngine.Debug.LogError(message);
	}

	public static void ConfigService()
	{
		// Uses the default configuration. InitializeInstance must come before Activate, which
		// makes Play Games the Social.Active platform.
		PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(configuration);
		PlayGamesPlatform.DebugLogEnabled = SERVICE_DEBUG_MODE;
		PlayGamesPlatform.Activate();
	}

	/// <summary>
	/// Casts Social.Active, so it throws InvalidCastException unless ConfigService has already
	/// activated Play Games.
	/// </summary>
	public static void Logout()
	{
		((PlayGamesPlatform)Social.Active).SignOut();
		GameServiceController.LogInSuccess = false;
	}

	public static void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}

	public static void ShowAchivementboard()
	{
		((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
	}

	public static void Login()
	{
		Social.localUser.Authenticate(delegate(bool success)
		{
			GameServiceController.LogInSuccess = success;
			// Stores the real outcome, overwriting the 1 that OnLoginButton writes before
			// authentication finishes.
			PlayerPrefs.SetInt(PREFS_KEY, (!success) ? 0 : 1);
			GameServiceController.OnAuthenticated();
		});
	}

	public static void ReportScore(long score, LeaderBoardIDs leaderboardID)
	{
		if (!GameServiceController.Authenticated || Game.tutorial.IsActive || Application.isEditor)
		{
			return;
		}
		Social.ReportScore(score, GameServiceController.GetCurrentPlatformID(leaderboardID), delegate(bool success)
		{
		});
	}

	public static void ReportAchievement(string achievementID)
	{
		if (!GameServiceController.Authenticated || Game.tutorial.IsActive || Application.isEditor)
		{
			return;
		}
		// A progress value of 100.0 marks the achievement fully complete; the callback ignores
		// whether the report succeeded.
		Social.ReportProgress(achievementID, 100.0, delegate(bool success)
		{
		});
	}

	public static void OnLoginButton()
	{
		// Acts as a toggle: it signs out only when both the platform and LogInSuccess show a
		// signed-in user, and otherwise starts a login.
		if (GameServiceController.Authenticated && GameServiceController.LogInSuccess)
		{
			GameServiceController.Logout();
			PlayerPrefs.SetInt(PREFS_KEY, 0);
		}
		else
		{
			GameServiceController.Login();
			PlayerPrefs.SetInt(PREFS_KEY, 1);
		}
	}

	/// <summary>
	/// Always returns the Android ID, whatever the Ios field holds.
	/// </summary>
	private static string GetCurrentPlatformID(LeaderBoardIDs leaderboardID)
	{
		return leaderboardID.Android;
	}
}
