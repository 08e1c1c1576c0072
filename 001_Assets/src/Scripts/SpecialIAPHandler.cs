/*
 * Keeps two purchase flags, ads-free and full version. On the first property read they are loaded
 * from whether their PlayerPrefs keys exist. SetIap turns one on when the id equals that flag's
 * enum name.
 */
using UnityEngine;

public class SpecialIapHandler
{
    #region FIELDS
    private static bool fullVersionInternal;

    private static bool initialized = false;

    private static bool adsDisabledInternal = false;

    #endregion

    #region PROPERTIES
    public static bool adsDisabled
    {
        get
        {
            Init();
            return adsDisabledInternal;
        }
    }

    public static bool fullVersionActive
    {
        get
        {
            Init();
            return fullVersionInternal;
        }
    }
    #endregion

    #region PUBLIC METHODS
    public static void SetIap(string _id)
    {
	    if(!adsDisabledInternal)
	    {
		    // Each flag is only ever switched on. A value of 1 is stored, but Init checks only
		    // that the key exists.
		    if(SpecialIapType.adsFree.ToString().Equals(_id))
            {
                adsDisabledInternal = true;
			    PlayerPrefs.SetInt(SpecialIapType.adsFree.ToString(), 1);
		    }
	    }

	    if(!fullVersionInternal)
	    {
		    if(SpecialIapType.fullVersionUpgrade.ToString().Equals(_id))
            {
                fullVersionInternal = true;
			    PlayerPrefs.SetInt(SpecialIapType.fullVersionUpgrade.ToString(), 1);
            }
	    }
    }
    #endregion

    #region PRIVATE METHODS
    /// <summary>
    /// Loads both flags from PlayerPrefs on the first call only; both properties call it before
    /// each read.
    /// </summary>
    static void Init()
    {
        if (!initialized)
        {
            adsDisabledInternal = PlayerPrefs.HasKey(SpecialIapType.adsFree.ToString());
            fullVersionInternal = PlayerPrefs.HasKey(SpecialIapType.fullVersionUpgrade.ToString());

            initialized = true;
        }
    }
    #endregion
}
