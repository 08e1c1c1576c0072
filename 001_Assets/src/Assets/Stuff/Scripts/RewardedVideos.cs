/*
 * Offers daily rewarded actions (a helper and a doctor) plus a coin present, paid either by
 * watching an IronSource video or, in the full version or with ads disabled, by 2 coins. SetDay
 * arms a once-per-second poll in Update when this save slot has no recorded use for the current
 * day, and the poll shows both buttons once a video can play. OnButtonClicked records the
 * placement and opens a confirmation popup. OnShowVideoRequest grants the reward or plays the
 * video and stores the day, and OnReward dispatches the reward and clears the placement.
 */
using System;
using UnityEngine;

public class RewardedVideos : MonoBehaviour
{
	/// <summary>
	/// Doctor, Helper and Presents take the values 0, 1 and 2, which index placementIDs; None is -1
	/// and is never used as an index.
	/// </summary>
	public enum Placements
	{
		None = -1,
		Doctor,
		Helper,
		Presents
	}

	/// <summary>
	/// The order must follow the enum values: Doctor maps to the first entry, Helper to the second,
	/// Presents to the third.
	/// </summary>
	private static readonly string[] placementIDs = new string[]
	{
		placementDoctor,
		placementHelper,
		placementPresents
	};

	public const string placementDoctor = "RewardedVideoDoctor";

	public const string placementHelper = "DefaultRewardedVideo";

	public const string placementPresents = "RewardPopUpCoins";

	public const string key = "rwVideosDay";

	private static RewardedVideos instance = null;

	private static RewardedVideos.Placements currentRewardedVideo = RewardedVideos.Placements.None;

	/// <summary>
	/// Actions start as empty delegates so they can be invoked when nothing has subscribed.
	/// </summary>
	public static Action onHelperVideoShown = delegate()
	{
	};

	public static Action onDoctorVideoShown = delegate()
	{
	};

	/// <summary>
	/// True while Update is polling for video availability.
	/// </summary>
	private static bool check = false;

	/// <summary>
	/// Day to store under saveKey once a reward is taken; both come from the last SetDay call that
	/// passed its guard.
	/// </summary>
	private static int lastDay = 0;

	private static string saveKey = string.Empty;

	/// <summary>
	/// Accumulates frame time so the poll runs about once per second.
	/// </summary>
	private static float checkCounter = 0f;

	public static Action<bool> onShowHelperButton = delegate(bool a)
	{
	};

	public static Action<bool> onShowDoctorButton = delegate(bool a)
	{
	};

	public bool forceButtonInEditor = true;

	private void Start()
	{
		RewardedVideos.instance = this;
		RewardedVideos.onShowHelperButton(false);
		RewardedVideos.onShowDoctorButton(false);
		Game.dayCycle.onDayUpdated += new Action<int>(RewardedVideos.SetDay);
		Game.OnTutorialEnd += new Action(RewardedVideos.SetDayTutorialEnd);
	}

	private void Update()
	{
		if (RewardedVideos.check)
		{
			RewardedVideos.checkCounter += Time.deltaTime;
			if (RewardedVideos.checkCounter < 1f)
			{
				return;
			}
			// Subtracting 1 instead of zeroing keeps the leftover fraction, so polls stay about
			// one second apart.
			RewardedVideos.checkCounter -= 1f;
			if (Application.isEditor || Store.IngameStore.fullVersion || IronSourceWrapper.IsVideoAvailable())
			{
				RewardedVideos.onShowHelperButton(true);
				RewardedVideos.onShowDoctorButton(true);
				RewardedVideos.check = false;
			}
			else
			{
				Debug.LogWarning("RewardedVideos: waiting for IronSource");
			}
		}
	}

	public static void SetDayTutorialEnd()
	{
		RewardedVideos.SetDay(Game.dayCycle.day);
	}

	public static void SetDay(int _day)
	{
		// Ignored outside gameplay and during the tutorial; SetDayTutorialEnd runs it again once
		// the tutorial ends.
		if (!Game.isIngame || (Game.isIngame && Game.tutorial.IsActive))
		{
			return;
		}
		RewardedVideos.saveKey = "rwVideosDay_" + SaveData.GetSaveFileName(SaveData.saveSlot);
		// Arms the poll when this slot has no stored day or an older one: stored 4 with day 5 arms
		// it, stored 5 does not. In the editor, with forceButtonInEditor set, it also arms while
		// the box has not been cleaned today.
		if (!PlayerPrefs.HasKey(RewardedVideos.saveKey) || PlayerPrefs.GetInt(RewardedVideos.saveKey) < _day || (Application.isEditor && RewardedVideos.instance.forceButtonInEditor && !SaveData.currentData.cleanedBoxToday))
		{
			RewardedVideos.lastDay = _day;
			RewardedVideos.check = true;
		}
	}

	public static void OnButtonClicked(RewardedVideos.Placements placement)
	{
		// Stops polling so the buttons are not shown again while a request is open.
		RewardedVideos.check = false;
		RewardedVideos.currentRewardedVideo = placement;
		// Helper and Doctor follow one pattern. Full version or ads disabled with at least 2 coins
		// asks to pay 2 coins, the same without enough coins shows a notice and hides the button,
		// and otherwise a video is offered. Presents always offers a video for coins.
		if (placement != RewardedVideos.Placements.Helper)
		{
			if (placement != RewardedVideos.Placements.Doctor)
			{
				if (placement == RewardedVideos.Placements.Presents)
				{
					UISystem.ShowPopup(PopupType.simpleRequest, LocalizationController.Instance.GetLocalizedValue("POPUP_VIDEO_COINS"), new Action<PopupRetval>(RewardedVideos.OnShowVideoRequest));
				}
			}
			else if ((Store.IngameStore.fullVersion || SpecialIapHandler.adsDisabled) && 2 <= SaveData.coins)
			{
				UISystem.ShowPopup(PopupType.simpleRequest, LocalizationController.Instance.GetLocalizedValue("REQUEST_DOCTOR").Replace("%STARS%", 2.ToString()), new Action<PopupRetval>(RewardedVideos.OnShowVideoRequest));
			}
			else if (Store.IngameStore.fullVersion || SpecialIapHandler.adsDisabled)
			{
				UISystem.ShowPopup(PopupType.simpleText, LocalizationController.Instance.GetLocalizedValue("REQUEST_DOCTOR_IMPOSSIBLE").Replace("%STARS%", 2.ToString()), null);
				RewardedVideos.onShowDoctorButton(false);
			}
			else
			{
				UISystem.ShowPopup(PopupType.simpleRequest, LocalizationController.Instance.GetLocalizedValue("REQUEST_VIDEO_DOCTOR").Replace("%STARS%", 2.ToString()), new Action<PopupRetval>(RewardedVideos.OnShowVideoRequest));
			}
		}
		else if ((Store.IngameStore.fullVersion || SpecialIapHandler.adsDisabled) && 2 <= SaveData.coins)
		{
			UISystem.ShowPopup(PopupType.simpleRequest, LocalizationController.Instance.GetLocalizedValue("REQUEST_GROOM").Replace("%STARS%", 2.ToString()), new Action<PopupRetval>(RewardedVideos.OnShowVideoRequest));
		}
		else if (Store.IngameStore.fullVersion || SpecialIapHandler.adsDisabled)
		{
			UISystem.ShowPopup(PopupType.simpleText, LocalizationController.Instance.GetLocalizedValue("REQUEST_GROOM_IMPOSSIBLE").Replace("%STARS%", 2.ToString()), null);
			RewardedVideos.onShowHelperButton(false);
		}
		else
		{
			UISystem.ShowPopup(PopupType.simpleRequest, LocalizationController.Instance.GetLocalizedValue("REQUEST_VIDEO").Replace("%STARS%", 2.ToString()), new Action<PopupRetval>(RewardedVideos.OnShowVideoRequest));
		}
		SoundPlayer.Instance.Play(ESound.TAP_GUI);
	}

	public static void OnShowVideoRequest(PopupRetval _retval)
	{
		if (RewardedVideos.currentRewardedVideo == RewardedVideos.Placements.Presents)
		{
			// PresentManager learns whether the player answered yes; any other answer counts as
			// no.
			PresentManager.OnPopupShown((_retval != PopupRetval.yes) ? false : true);
		}
		if (_retval == PopupRetval.no || _retval == PopupRetval.no2)
		{
			RewardedVideos.currentRewardedVideo = RewardedVideos.Placements.None;
		}
		else
		{
			if (RewardedVideos.currentRewardedVideo == RewardedVideos.Placements.Helper)
			{
				RewardedVideos.onShowHelperButton(false);
			}
			else if (RewardedVideos.currentRewardedVideo == RewardedVideos.Placements.Doctor)
			{
				RewardedVideos.onShowDoctorButton(false);
			}
			// The full version always pays with coins instead of a video, while ads disabled does
			// so only for Helper and Doctor, so Presents still plays a video then.
			if (Store.IngameStore.fullVersion || (SpecialIapHandler.adsDisabled && RewardedVideos.currentRewardedVideo != RewardedVideos.Placements.Presents))
			{
				RewardedVideos.OnReward();
				SaveData.AddCoins(-2);
			}
			else if (Application.isEditor)
			{
				RewardedVideos.OnReward();
			}
			else if (RewardedVideos.currentRewardedVideo != RewardedVideos.Placements.None)
			{
				// The enum value indexes placementIDs, e.g. Helper (1) selects
				// DefaultRewardedVideo.
				IronSourceWrapper.ShowVideo(new Action(RewardedVideos.OnReward), RewardedVideos.placementIDs[(int)RewardedVideos.currentRewardedVideo]);
			}
			// Recording the day stops SetDay from arming the buttons again until a later day; it
			// is written as soon as the request is accepted, before any video finishes.
			PlayerPrefs.SetInt(RewardedVideos.saveKey, RewardedVideos.lastDay);
		}
	}

	public static void OnReward()
	{
		// Reached directly when paying with coins or in the editor, and otherwise as the video
		// callback.
		if (RewardedVideos.currentRewardedVideo == RewardedVideos.Placements.Helper)
		{
			RewardedVideos.onHelperVideoShown();
		}
		else if (RewardedVideos.currentRewardedVideo == RewardedVideos.Placements.Doctor)
		{
			RewardedVideos.onDoctorVideoShown();
		}
		else if (RewardedVideos.currentRewardedVideo == RewardedVideos.Placements.Presents)
		{
			PresentManager.OnReward();
		}
		// With the placement cleared, a repeated call finds None and grants nothing.
		RewardedVideos.currentRewardedVideo = RewardedVideos.Placements.None;
	}
}
