using UnityEngine;
using System.Diagnostics;

#if UNITY_IPHONE
#endif

public class CrossPromoWrapper : MonoBehaviour
{
    [System.Serializable]
    public class PlatformConfig
    {
        public string id;
        public CrossPromo.PlatformID platform;
        public bool full;
        public string appID;
        public bool parental;
    }

    public PlatformConfig[] configs;
    public string urlFacebookBrowser;
    public string urlFacebookApp;

    static CrossPromo.Options options;
    public string nameSaveFile = "crosspromo.sav";

    public static bool parentalMode
    {
        get
        {
            return (options != null) ? options.parentalMode : false;
        }
    }

    public void Init()
    {
        bool initialized = false;
        options = new CrossPromo.Options();
        options.platform = CrossPromo.PlatformID.google;
        for (int i = 0; i < configs.Length; i++)
        {
            if (configs[i].platform != options.platform) continue;
            if (configs[i].full) continue;
            options.id = configs[i].appID;
            options.parentalMode = configs[i].parental;
            initialized = true;
            break;
        }
        
        options.textTitleBanner = LocalizationController.Instance.GetLocalizedValue("NEWS_HEADER");
        options.textParentPopup = LocalizationController.Instance.GetLocalizedValue("PARENTAL_INFO");
        options.textParentButton = LocalizationController.Instance.GetLocalizedValue("PARENTAL_CONFIRM");

        options.fontParentPopup = FontManager.fontStd;
        options.fontParentButton = FontManager.fontStd;
        options.fontTitleBanner = FontManager.fontBold;
        options.fontParentCounter = FontManager.fontCounter;

        options.refreshInterval = 60f * 5f;
        options.language = "en";

        options.urlFacebookBrowser = urlFacebookBrowser;
        options.urlFacebookApp = urlFacebookApp;

        if (Application.isEditor)
        {
            options.pathSaveFile = Application.dataPath + "/../Savegames/";
            if (!System.IO.Directory.Exists(options.pathSaveFile))
            {
                System.IO.Directory.CreateDirectory(options.pathSaveFile);
            }
            options.pathSaveFile += nameSaveFile;
        }
        else
        {
            options.pathSaveFile = Application.persistentDataPath + "/" + nameSaveFile;
        }

        if (initialized) CrossPromo.CrossPromo.Init(options);
        else UnityEngine.Debug.LogWarning("CrossPromoWrapper: no suitable config found for " + options.platform);
    }
}
