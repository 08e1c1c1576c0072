/*
 * Exposes a static online flag based on Application.internetReachability. It is cached on the
 * instance for ten seconds, and 255 means not yet checked. An instance must have run Awake before
 * online is read. The object persists across scene loads.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OnlineTester : MonoBehaviour
{
    public bool editorOnline = false;

    static OnlineTester instance = null;

    float lastChecked = 0.0f;
    byte lastOnlineState = 255;

    public static bool online { 
        get { 
            // For example, after a check at 3.0 s, reads until 13.0 s return the cached answer
            // without asking again.
            if ( instance.lastOnlineState != 255 && Time.realtimeSinceStartup - instance.lastChecked < 10.0f ) 
            {
                return instance.lastOnlineState == 1;
            }

            instance.lastChecked = Time.realtimeSinceStartup;
            instance.lastOnlineState = Application.internetReachability != NetworkReachability.NotReachable ? (byte)1 : (byte)0;

            return instance.lastOnlineState == 1;
        }  
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {   
        DontDestroyOnLoad( gameObject );
    }

}
