/*
 * Static bridge to an Android Java dialog class. SetITunesURL and SetLocalizedStrings store the
 * URL and dialog strings in static fields, and should be called before AskForReview, or those
 * fields are still null. AskForReview creates the Java object once from Unity's current activity,
 * passes the callback object name, strings and URL through SetMembers, then calls ShowRateDialog.
 * In the editor every public method logs and returns, so nothing is stored and no Java call is
 * made.
 */
using UnityEngine;

public class RateMyAppWrapper
{
    private static AndroidJavaObject javaObject;
    private static string url; // itunes url

    private static string windowTitle;
    private static string windowMessage; 
    private static string windowButtonRemind; 
    private static string windowButtonRateNow; 
    private static string windowButtonIgnore;

    //Initialize the java plugin
    private static void InitJavaObject()
    {
        // The first Java object is kept for later calls. Since AskForReview calls this each time,
        // every later prompt logs this warning.
        if (javaObject != null) {
            Debug.LogWarning("AndroidRateMyApp java object already initialized... skipping");
            return;
        }

        string pluginClassName = "com.brinoza.tools.AndroidRateMyApp";
        
        // The using blocks release the Java references to the player class and activity after
        // construction; javaObject itself is kept.
        using(AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using(AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity")) {
                javaObject = new AndroidJavaObject(pluginClassName, activity);
            }
        }
    }

    //Show the rate app dialog
    public static void AskForReview( string _callbackObjectName )
    {
        if (Application.isEditor) {
            Debug.LogWarning("review dialog should be shown now (this is supported only on ios device)");
            return;
        }

        InitJavaObject();
        // Arguments go in this order: callback name, title, message, the three button labels, then
        // the URL.
        javaObject.Call ("SetMembers", _callbackObjectName, windowTitle, windowMessage, windowButtonRemind, windowButtonRateNow, windowButtonIgnore, url );
        javaObject.Call ("ShowRateDialog");
    }

    public static void SetITunesURL(string _url) {
        if (Application.isEditor) {
            Debug.LogWarning("cannot send itunes url to obj-c in editor)");
            return;
        }

        url = _url;
    }

    public static void SetLocalizedStrings (string _windowTitle, string _windowMessage, string _windowButtonRemind, string _windowButtonRateNow, string _windowButtonIgnore)
    {
        if (Application.isEditor) {
            Debug.LogWarning("cannot send loca strings to obj-c in editor)");
            return;
        }

        windowTitle = _windowTitle;
        windowMessage = _windowMessage;
        windowButtonRemind = _windowButtonRemind;
        windowButtonRateNow = _windowButtonRateNow;
        windowButtonIgnore = _windowButtonIgnore;
    }

}
