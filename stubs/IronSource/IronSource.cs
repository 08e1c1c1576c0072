// Stand-in for the IronSource ads SDK's agent (IronSource.Agent): a rewarded video is always available and an
// interstitial is ready once loaded; showing one prints a line and reports its events on the next frame
// through IronSourceEvents, in the SDK's order.
public class IronSource
{
	public static IronSource Agent { get; } = new IronSource();

	bool m_InterstitialReady;

	public void init(string _appKey, params string[] _adUnits)
	{
	}

	public void validateIntegration()
	{
	}

	public void onApplicationPause(bool _isPaused)
	{
	}

	public bool isRewardedVideoAvailable()
	{
		return true;
	}

	public void showRewardedVideo(string _placementName)
	{
		UnityEngine.Debug.Log("[IronSource] rewarded video " + _placementName);
		IronSourceEvents.Later(() => IronSourceEvents.ReportRewardedVideo(new IronSourcePlacement()));
	}

	public void loadInterstitial()
	{
		m_InterstitialReady = true;
	}

	public bool isInterstitialReady()
	{
		return m_InterstitialReady;
	}

	public void showInterstitial(string _placementName)
	{
		m_InterstitialReady = false;
		UnityEngine.Debug.Log("[IronSource] interstitial " + _placementName);
		IronSourceEvents.Later(IronSourceEvents.ReportInterstitial);
	}
}

public class IronSourceAdUnits
{
	public static string REWARDED_VIDEO = "rewardedvideo";
	public static string INTERSTITIAL = "interstitial";
	public static string OFFERWALL = "offerwall";
}

public class IronSourceError
{
}

public class IronSourcePlacement
{
}
