/*
 * Static front end for a persistent options menu. Awake records the scene instance; Init must
 * follow to keep the object across scene loads, store a click callback and set up OptionsMenuUI,
 * and only then does SetState forward states to the UI. ShowPolicy opens the privacy page in
 * German or English according to the current language, then invokes the callback.
 */
using UnityEngine;

using System;

public class OptionsMenu : MonoBehaviour
{
    public OptionsMenuUI ui;

    public enum State { hide, start, full };

    /// <summary>
    /// Set once Init succeeds; SetState refuses to run before then.
    /// </summary>
    public static bool initialized { get; protected set; }

    private static OptionsMenu instance;

    private static OptionsMenu.StandardDelegate onButtonClickCallback;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns false and changes nothing when no instance has run Awake yet.
    /// </summary>
    public static bool Init(StandardDelegate _onButtonClickCallback)
    {
        if (instance == null)
        {
            Debug.LogError("Config - Init(): not instantiated!");
            return false;
        }

        DontDestroyOnLoad(instance.gameObject);
        instance.gameObject.SetActive(true);
        onButtonClickCallback = _onButtonClickCallback;

        if (instance.ui != null)
        {
            instance.ui.Init();
        }

        initialized = true;

        return true;
    }

    public static void SetState(State _state)
    {
        if (!initialized)
        {
            Debug.LogWarning("Config: SetState() - Config not initialized!");
            return;
        }
        Debug.LogWarning("Config: SetState - " + _state);
        instance.ui.SetState(_state);
    }

   public static void ShowPolicy()
    {
        Application.OpenURL((LocalizationController.Instance.Language == Language.German) ? urlPolicyDE : urlPolicy);
        if(onButtonClickCallback != null)
        {
            onButtonClickCallback();
        }
    }

    //links
    static string urlPolicyDE = "http://www.app-publisher.example/de/unternehmen/datenschutz/";
    static string urlPolicy = "http://www.app-publisher.example/en/company/privacy-policy/";

    public enum PlatformID { undef, ios, google, amazon, opera, samsung, windows, windowsPhone }

    public delegate void StandardDelegate();
}
