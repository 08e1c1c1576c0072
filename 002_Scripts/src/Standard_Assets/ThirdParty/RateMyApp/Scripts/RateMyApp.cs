/*
 * Counts app starts in PlayerPrefs and decides when to show a rating dialog through
 * RateMyAppWrapper. Start adds one per launch unless the count is 999, which means never ask
 * again. ShowReviewPopup goes ahead only once the count reaches the current _intervals entry. Each
 * answer resets the count to 0 (later) or 999 (done) and advances the interval index until its
 * last entry. The dialog always links to the Google Play page with the free app id.
 */
using UnityEngine;

public class RateMyApp : MonoBehaviour
{
    public static RateMyApp Instance;

    static string key = "RateMyAppStarts";
    const string keyInterval = "RateMyAppStartsInterval";

    public int showRatePopupAfterNStarts = 10;

    public string appIdFreeIos     = "YOUR_IOS_APP_ID_FREE";
    public string appIdFullIos     = "YOUR_IOS_APP_ID_FULL";

    public string appIdFreeAmazon  = "YOUR_AMAZON_APP_ID_FREE";
    public string appIdFullAmazon  = "YOUR_AMAZON_APP_ID_FULL";

    public string appIdFreeGoogle  = "YOUR_GOOGLE_APP_ID_FREE";
    public string appIdFullGoogle  = "YOUR_GOOGLE_APP_ID_FULL";

    private static string urlIosOld = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=";
    private static string urlIos7 = "itms-apps://itunes.apple.com/app/id";

    private static string urlAmazon = "http://www.amazon.de/gp/aw/cr/";

    private static string urlGoogle = "https://play.google.com/store/apps/details?id=";
    private static string urlIos = string.Empty;

    /// <summary>
    /// For example, index 0 asks on the 3rd start. After "remind me later", the count is 0 and the
    /// index is 1, so the next ask comes after 4 more starts. From index 3 on, it asks every 10
    /// starts.
    /// </summary>
    private readonly int[] _intervals = { 3, 4, 3, 10 };

    private int starts;
    private int intervalIndex;


    protected void Start ()
    {
        Instance = this;

        starts = PlayerPrefs.GetInt( key, 0 );
        intervalIndex = PlayerPrefs.GetInt( keyInterval, 0 );

        // 999 is the stop value: counting and prompting both end.
        if ( starts >= 999 ) {
            return;
        }

        //Increase the number of app starts
        starts++;

        //Store this number for future use
        PlayerPrefs.SetInt( key, starts);

        urlIos = urlIosOld;

        // Logs an error if any store URL is empty; this return is the last step of Start either
        // way.
        if ( urlIosOld.Length == 0 || urlIos7.Length == 0 || urlAmazon.Length == 0 || urlGoogle.Length == 0 || urlIos.Length == 0 )
        {
            Debug.LogError( "rate my app urls are empty (this should never happen, not even in the editor)!" );
            return;
        }
    }

    public void ShowReviewPopup( string _receiverObjectName )
    {
        if ( starts >= 999 ) {
            return;
        }

        if ( starts < _intervals[intervalIndex] ) {
            return;
        }

        string url = "error";

        // Replaces the "error" placeholder whatever the platform.
        url = urlGoogle + appIdFreeGoogle;

        Debug.Log( "rate my app urL: " + url );

        // The value is stored for the dialog plugin despite the iTunes name.
        RateMyAppWrapper.SetITunesURL( url );

        string title = LocalizationController.Instance.GetLocalizedValue( "RATEMYAPP_TITLE" );
        string message = LocalizationController.Instance.GetLocalizedValue( "RATEMYAPP_MESSAGE" );
        string remind = LocalizationController.Instance.GetLocalizedValue( "RATEMYAPP_BTN_REMIND" );
        string rateNow = LocalizationController.Instance.GetLocalizedValue( "RATEMYAPP_BTN_RATENOW" );
        string ignore = LocalizationController.Instance.GetLocalizedValue( "RATEMYAPP_BTN_IGNORE" );

        RateMyAppWrapper.SetLocalizedStrings( title, message, remind, rateNow, ignore );

        RateMyAppWrapper.AskForReview( _receiverObjectName );
    }

    //status: 0 - remind me later, 1 - ok, go to app page, 2 - do not ask again
    public void OnRateMyAppButtonResult( string _message )
    {
        // int.Parse throws FormatException if the message is not a number.
        int status = int.Parse(_message);
        switch ( status )
        {
            case 0 : 
                Result( 0, "remind me later", "RateMyAppLater" );
                break;
            case 1 : 
                Result( 999, "rate it now", "RateMyAppYes" );
                break;
            case 2 : 
                Result( 999, "do not ask again", "RateMyAppNo" );
                break;
            default : 
                // Unknown codes reset the count like "remind me later".
                Result( 0, "unknown", null );
                return;
        }
    }

    void Result( int _starts, string _event, string _adjustIoEvent )
    {
        //Finally store the new starts to the Player Prefs
        PlayerPrefs.SetInt( key, _starts );
        starts = _starts;

        // Advances after every answer and stops at the last index, so later prompts reuse the
        // final interval of 10.
        if ( intervalIndex < _intervals.Length -1 ) {
            PlayerPrefs.SetInt( keyInterval, ++intervalIndex );
        }
    }

    public void SetPopupResult( int result )
    {
        // Only 0 and 2 are handled; any other result leaves the count and index unchanged.
        switch ( result ) {
            case 0 : // remind me later
                Result( 0, "unknown", null );
                break;
            case 2 : // dont want to rate, already did, whatsoever
                Result( 999, "no", null );
                break;

        }
    }

}
