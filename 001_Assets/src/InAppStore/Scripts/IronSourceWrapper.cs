using UnityEngine;
using System;

/// <summary>
/// Static access to the IronSource SDK for interstitial and rewarded video ads.
/// </summary>
public class IronSourceWrapper : MonoBehaviour
{
	public string keyGoogle;
	public string keyAmazon;
	public string keyIOS;

	public static Action onVideoRewardCallback;

    static bool adsActive = false;
    static string key;
    static bool waitingForInterstitial = false;
	
	void Awake()
	{
        // Marks the SDK as initialised, so OnApplicationPause forwards pause state only after
        // this.
        adsActive = true;
        // Registers the rewarded video, interstitial and offerwall units in one init call.
        IronSource.Agent.init(keyGoogle, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.OFFERWALL);
        IronSource.Agent.validateIntegration();
	}

	void Start()
	{
        // video event listeners
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;

		// Requests the first interstitial once the load-failure handler is attached, so a failure
		// triggers a reload.
		LoadIntertitial();
	}

	void Update()
	{
	}

	public void OnApplicationPause(bool isPaused)
	{
        // The SDK expects pause and resume to be forwarded; this is skipped before Awake has
        // initialised it.
        if(adsActive)
		    IronSource.Agent.onApplicationPause(isPaused);
	}

    public static void LoadIntertitial()
    {
        // After the ads-free purchase, no interstitial is loaded or shown.
        if (SpecialIapHandler.adsDisabled)
            return;

        // Avoids a second load when an interstitial is already ready.
        if(!IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.loadInterstitial();
        }
    }

	public static void ShowIntertitial()
	{
        if (SpecialIapHandler.adsDisabled)
            return;

        if (IronSource.Agent.isInterstitialReady())
		{
			IronSource.Agent.showInterstitial("DefaultInterstitial");
		}
        else
        {
            // When nothing is ready, nothing is shown this time; a load is started for a later
            // call.
            IronSource.Agent.loadInterstitial();
        }
	}

	//Invoked when the interstitial failed to load.
	//@param error - contains information about the failure.
	public void InterstitialAdLoadFailedEvent(IronSourceError error)
	{
        // reload interstitial
        IronSource.Agent.loadInterstitial();
	}
	
	//Invoked right before the Interstitial screen is about to open.
	public void InterstitialAdShowSucceededEvent()
	{
	}
	//Invoked when the ad fails to show.
	//@param error - contains information about the failure.
	public void InterstitialAdShowFailedEvent(IronSourceError error)
    {
    }

	//Invoked when the end user clicked on the interstitial ad, for supported networks only.
	void InterstitialAdClickedEvent()
    {
    }
	//Invoked when Interstitial loaded
	void InterstitialAdReadyEvent()
    {
    }

	//Invoked when the Interstitial ad view has opened.
	void InterstitialAdOpenedEvent()
    {
    }

	//Invoked when the interstitial ad closed and the user returned to the application.
	void InterstitialAdClosedEvent()
    {
    }

	///IRON SOURCE FUNCTIONS
	///VIDEO
	public static void ShowVideo(Action _callback, string placement)
	{
		if(IronSource.Agent.isRewardedVideoAvailable())
		{
			IronSource.Agent.showRewardedVideo(placement);
		}

		// The callback is stored even when no video was shown. It runs only from
		// RewardedVideoAdRewardedEvent, and the last one stored wins.
		onVideoRewardCallback = _callback;
	}

	//Invoked when the RewardedVideo ad view has opened.
    void RewardedVideoAdOpenedEvent()
    {
    }

    //Invoked when the RewardedVideo ad view is about to be closed.
    //Your activity will now regain its focus.
    void RewardedVideoAdClosedEvent()
    {
    }

    //Invoked when there is a change in the ad availability status.
    public void RewardedVideoAvailabilityChangedEvent(bool available)
    {
    }

    //Invoked when Rewarded Video starts playing
    void RewardedVideoAdStartedEvent()
    {
    }

	void RewardedVideoAdEndedEvent()
    {
    }


	//Invoked when the user completed the video and should be rewarded.
	//@param placement - placement object which contains the reward data
    public void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
		// The callback is not cleared after running, so another reward event runs it again.
		if(onVideoRewardCallback != null)
		{
			onVideoRewardCallback();
		}
    }

    //Invoked when RewardedVideo failed to show
    //@param error - contains information about the failure.
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
    }

    /// <summary>
    /// Calls are compiled out unless DEBUG_IRONSOURCE is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_IRONSOURCE")]
    static void DebugLog(string _msg, bool _error)
    {
        if(_error)
        {
            Debug.LogError("IronSourceWrapper: " + _msg);
        }
        else
        {
            Debug.Log("IronSourceWrapper: " + _msg);
        }
    }

    public static bool IsVideoAvailable()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }
}
