/*
 * Sets the graphics quality level from device memory and screen size, then runs a startup flow
 * before loading scene 1. The flow asks for any missing storage permission, asks the game-services
 * question once on first start, and then loads. One popup (objRequest with requestPopupText) is
 * reused for every question. popupMode records which question is open, so OnPopup knows how to
 * treat the user's yes or no. Calling ShowPopup with off hides the popup and starts loading. Every
 * path that leads to loading goes through it, except the direct StartLoading call in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DeadMosquito.AndroidGoodies;
using UnityEngine.UI;

//	--------------------------------------------------------------------------------------------

public class QualitySetter : MonoBehaviour 
{

    //	--------------------------------------------------------------------------------------------

    void Awake ()
    {
        // Either a small memory or a small longest screen side lowers the level. For example, 512
        // MB with a 1920x1080 screen passes the first test (512 ≥ 400, 1920 ≥ 800) but fails the
        // second (512 < 800), so the level is "medium".
        if ( SystemInfo.systemMemorySize < 400 || Mathf.Max( Screen.height, Screen.width ) < 800 )
        {
            SetQualityLevel( "low" );
        }
        else if ( SystemInfo.systemMemorySize < 800 || Mathf.Max( Screen.height, Screen.width ) < 1200 )
        {
            SetQualityLevel( "medium" );
        }
        else 
        {
            SetQualityLevel( "high" );
        }

        // The popup stays hidden unless Start decides a question is needed.
        objRequest.SetActive( false );
    }

    void Start()
	{
        // Rebuilds the list from scratch on each Start, keeping only permissions the system does
        // not already report as granted.
        permissionsToGrant = new List<string>();
        for (int i = 0; i < permissions.Length; i++) {
            if ( !AGPermissions.IsPermissionGranted( permissions[i] ) ) {
                permissionsToGrant.Add( permissions[i] );
            }
        }

        // Permissions come first. The game-services question appears only once, because its flag
        // is set before the popup is shown.
        if ( permissionsToGrant.Count > 0 ) {
            ShowPopup( PermissionRequestMode.request );
        }
        else if ( PlayerPrefs.GetInt( FIRST_START_GPGS, 0 ) == 0 ) {
            PlayerPrefs.SetInt( FIRST_START_GPGS, 1 );
            ShowPopup( PermissionRequestMode.play_game_services );
        }
        else
        {
            StartLoading();
        }
    }

    void StartLoading()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();

        objRequest.SetActive( false );

        // Marks keyNew as 1 each time loading begins.
        PlayerPrefs.SetInt( QualitySetter.keyNew, 1 );

        StartCoroutine( Load() );
    }

    public void OnPopup( bool _ok )
    {
        // In request mode, a refusal quits the app. In game-services mode, the answer is stored as
        // 1 or 0 under GameServiceController.PREFS_KEY and loading starts. In warning mode, both
        // answers quit the app.
        if ( popupMode == PermissionRequestMode.request ) {
            if ( _ok ) {
                TryGrantPermissions();
            }
            else {
                Application.Quit();
            }
        }
        else if ( popupMode == PermissionRequestMode.play_game_services )
        {
            if ( _ok ) {
                PlayerPrefs.SetInt( GameServiceController.PREFS_KEY, 1 );
            }
            else {
                PlayerPrefs.SetInt( GameServiceController.PREFS_KEY, 0 );
            }
            ShowPopup( PermissionRequestMode.off );
        }
        else 
        {
            // The flag is read by OnApplicationQuit, so a yes in warning mode opens the app's
            // system settings page on the way out.
            openSettingsOnClose = _ok;
            Application.Quit();
        }
    }


    //	--------------------------------------------------------------------------------------------

    void SetQualityLevel ( string _level )
    {
        if (!Application.isEditor)
        {
            Debug.Log("QualitySetter: SetQualityLevel(" + _level + ")");
        }

        // Looks up the level by exact name among the configured quality names. If no name matches,
        // the current level stays unchanged.
        string[] names = QualitySettings.names;
        for ( int i = 0; i < names.Length; i++ ) 
        {
            if ( _level.CompareTo( names[i] ) == 0 )
            {
                QualitySettings.SetQualityLevel( i );
                break;
            }
        }
    }

    //	--------------------------------------------------------------------------------------------

    private IEnumerator Load()
    {
        // Polls every 0.5 seconds until Resources.Load finds "test". If it never appears, the
        // coroutine keeps polling and scene 1 is never loaded.
        bool testResourceLoaded = false;
        while ( !testResourceLoaded )
        {
            if ( Resources.Load( "test" ) != null ) 
            {
                testResourceLoaded = true;
            } 
            else 
            {
                Debug.Log( "QualitySetter: test not found yet" );
            }
            yield return new WaitForSeconds( 0.5f );

        }
        // A zero-second wait still yields at least until the next frame before the scene switch.
        yield return new WaitForSeconds( 0.0f );

        // Loads the scene at build index 1, replacing this one.
        SceneManager.LoadScene(1);

    }

    public void ShowPopup ( PermissionRequestMode _mode  )
    {
        // The popup is visible for every mode except off.
        objRequest.SetActive( _mode != PermissionRequestMode.off );

        switch ( _mode )
        {
            case PermissionRequestMode.request:
                requestPopupText.text = LocalizationController.Instance.GetLocalizedValue( "PERMISSION_REQUEST" );
                break;
            case PermissionRequestMode.warning:
                requestPopupText.text = LocalizationController.Instance.GetLocalizedValue( "PERMISSION_DENIED" );
                break;
            case PermissionRequestMode.play_game_services:
                requestPopupText.text = LocalizationController.Instance.GetLocalizedValue( "REQUEST_PLAYSERVICES" );
                break;
            // This branch handles off: it clears the text and begins loading.
            default:
                requestPopupText.text = string.Empty;
                StartLoading();
                break;
        }
        // Stored after the text is set, so OnPopup answers the question now on screen.
        popupMode = _mode;
    }

    void TryGrantPermissions()
    {
        // With nothing left to request, this goes straight to loading and skips the game-services
        // question.
        if ( permissionsToGrant.Count == 0 ) {
            ShowPopup( PermissionRequestMode.off );
            return;
        }
        // Requests the whole permissions array, not only the missing entries; the callback then
        // judges each result.
        AGPermissions.RequestPermissions( permissions, delegate(AGPermissions.PermissionRequestResult[] results)
        {
            bool hasDenied = false;
            bool oneNeverAsk = false;
            foreach (var result in results)
            {
                if (result.Status == AGPermissions.PermissionStatus.Denied)
                {
                    hasDenied = true;
                    // A denial with no rationale to show is treated as "don't ask again" and leads
                    // to the warning popup. Any other denial shows the request popup again.
                    if (!result.ShouldShowRequestPermissionRationale)
                    {
                        oneNeverAsk = true;
                    }
                }
            }

            if ( hasDenied ) {
                ShowPopup( oneNeverAsk ? PermissionRequestMode.warning : PermissionRequestMode.request );
            }
            else 
            {
                // Repeats Start's first-start step once all permissions are granted.
                if ( PlayerPrefs.GetInt( FIRST_START_GPGS, 0 ) == 0 ) {
                    PlayerPrefs.SetInt( FIRST_START_GPGS, 1 );
                    ShowPopup( PermissionRequestMode.play_game_services );
                }
                else {
                    ShowPopup( PermissionRequestMode.off );
                }
            }
        });
    }

    void OnApplicationQuit () {
        if ( openSettingsOnClose ) {
            AGSettings.OpenApplicationDetailsSettings( Application.identifier );
        }
    }


    /// <summary>
    /// Storage write access is the only permission checked and requested.
    /// </summary>
    static readonly string[] permissions = { "android.permission.WRITE_EXTERNAL_STORAGE" };

    public Text requestPopupText;
    public GameObject objRequest;

    public const string keyOld = "savegame13";
    /// <summary>
    /// Set to 1 by StartLoading.
    /// </summary>
    public const string keyNew = "savegame15";
    public const string FIRST_START_GPGS = "first_start_gpgs";

    private PermissionRequestMode popupMode;
    private bool openSettingsOnClose;

    /// <summary>
    /// Start replaces this list before TryGrantPermissions reads it.
    /// </summary>
    private List<string> permissionsToGrant = new List<string>();
}
