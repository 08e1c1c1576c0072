// Stand-in for the IronSource SDK's IronSourceEvents: the ad events the game listens to, and the hidden
// object (as the SDK's own) from which a shown ad reports them one frame after the call.
using System;
using System.Collections;
using UnityEngine;

public class IronSourceEvents : MonoBehaviour
{
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdStartedEvent;
	public static event Action onRewardedVideoAdEndedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action onInterstitialAdOpenedEvent;
	public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;

	static IronSourceEvents s_Instance;

	internal static void Later(Action _report)
	{
		if (s_Instance == null)
		{
			GameObject go = new GameObject("IronSourceEvents");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<IronSourceEvents>();
		}
		s_Instance.StartCoroutine(Report(_report));
	}

	static IEnumerator Report(Action _report)
	{
		yield return null;
		_report();
	}

	internal static void ReportRewardedVideo(IronSourcePlacement _placement)
	{
		onRewardedVideoAdOpenedEvent?.Invoke();
		onRewardedVideoAdStartedEvent?.Invoke();
		onRewardedVideoAdEndedEvent?.Invoke();
		onRewardedVideoAdRewardedEvent?.Invoke(_placement);
		onRewardedVideoAdClosedEvent?.Invoke();
	}

	internal static void ReportInterstitial()
	{
		onInterstitialAdOpenedEvent?.Invoke();
	}
}
