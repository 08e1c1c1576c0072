/*
 * Shows one cross-promotion banner from the CrossPromo library and opens its link when clicked.
 * OnEnable clears loaded, and Update then retries UpdateBanner every frame until a load succeeds.
 * The banner object is visible only after a successful load.
 */
using CrossPromo;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoSingleBanner : MonoBehaviour {
    
    public GameObject visibleObject;
    public Image imgBanner;

    string link;
    string bannerID;

    bool bannerActive;
    bool loaded;

    void Start()
    {
        // OnEnable runs before Start on first activation, while this flag is still false. The
        // first real attempt therefore happens in Update.
        bannerActive = true;
        visibleObject.SetActive( bannerActive );
    }

    void OnEnable () {
        loaded = false;
        UpdateBanner();
    }

    void Update () {
        if ( !loaded )
            UpdateBanner();
    }

    public void UpdateBanner()
    {
        if ( !bannerActive ) {
            return;
        }

        Sprite spr = null;
        // Fills the sprite, link and bannerID through ref. OnClick later opens the stored link.
        RetVal retVal = CrossPromo.CrossPromo.LoadSingleBanner( ref spr, ref link, ref bannerID );

        visibleObject.SetActive( retVal == RetVal.success );

        if ( retVal == RetVal.success ) {
            imgBanner.sprite = spr;
        }
        else if ( retVal == RetVal.noBannersAvailable ) {
            // An empty pool is only a warning; any other failure is logged as an error. Either
            // way, Update tries again next frame.
            Debug.LogWarning( "CrossPromoSingleBanner - UpdateBanner(): " + retVal );
        }
        else {
            Debug.LogError ( "CrossPromoSingleBanner - UpdateBanner(): " + retVal );
        }

        loaded = retVal == RetVal.success;
    }
    public void OnClick() {
        Application.OpenURL( link );
    }

}
