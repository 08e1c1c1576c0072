using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Receives true only when the pressed button id was exactly "yes".
/// </summary>
public delegate void OnStorePopup(bool _confirmed);

/// <summary>Popup for confirming that player wants to spend coins on an item.</summary>
public class IngameStorePopup: MonoBehaviour
{
    public Animator animator;
    public GameObject btnYes, btnNo, btnOK;
    public Text message;

    OnStorePopup callback;

    // - Monobehaviour Methods -

    void Start()
    {
        // Starts hidden; Show activates the object again before animating.
        gameObject.SetActive(false);
    }

    // - Public Methods -
    
    /// <summary>Button press callback.</summary>
    public void OnClick(string _id)
    {
        if(string.IsNullOrEmpty(_id))
        {
            Debug.Log("IngameStorePopup - OnClick: id empty");
            return;
        }

        // Starts the hide animation; the callback below runs right away, not after the animation
        // ends.
        animator.SetBool("show", false);

        if(callback != null)
        {
            callback(_id.Equals("yes"));
        }
    }

    /// <summary>Shows the popup.</summary>
    /// <param name="_coinsAvailable">The player's current amount of coins.</param>
    /// <param name="_costs">The item's amount of coins it would cost.</param>
    /// <param name="_callback">Callback handling the user response (yes or no).</param>
    public void Show(int _coinsAvailable, int _costs, OnStorePopup _callback)
    {
        gameObject.SetActive(true);

        callback = _callback;

        // Yes and No appear only when the player can afford the item, otherwise a single OK. Equal
        // values count as affordable, e.g. 50 costs with 50 coins.
        btnYes.SetActive(_costs <= _coinsAvailable);
        btnNo.SetActive(_costs <= _coinsAvailable);
        btnOK.SetActive(_costs > _coinsAvailable);

        // The localized text uses %COINS% and %COSTS% placeholders, filled in below.
        string m = LocalizationController.Instance.GetLocalizedValue(_costs > _coinsAvailable ? "LOW_COINS" : "CONFIRM_BUY_FOR_COINS");
        m = m.Replace("%COINS%", _coinsAvailable.ToString());
        m = m.Replace("%COSTS%", _costs.ToString());

        message.text = m;

        animator.SetBool("show", true);
    }
}
