/*
 * Modal popup that reports its result through a callback. Accepting calls back with true and
 * destroys the popup at once. Declining plays the hide animation, and when ImportPopupHideNotifier
 * reports its end, calls back with false and deactivates the object. A static flag shared by all
 * instances backs IsVisible.
 */
using UnityEngine;

public delegate void OnImportPopupHideDelegate(bool acceppted);

public class ImportPopup : MonoBehaviour
{
    private static bool show = false;

    private OnImportPopupHideDelegate callback;

    public bool Show(OnImportPopupHideDelegate _callback)
    {
        Animator animator = GetComponent<Animator>();
        gameObject.SetActive(true);
        callback = _callback;
        show = true;
        animator.SetTrigger("show");
        return false;
    }

    public void OnButton(bool _acceppted)
    {
        if (_acceppted)
        {
            if (callback != null)
                callback(true);

            show = false;
            Destroy(this.gameObject);
        }
        else
        {
            Animator animator = GetComponent<Animator>();
            animator.SetTrigger("hide");
        }
    }

    public void OnHideComplete()
    {
        if (callback != null)
            callback(false);
        show = false;
        gameObject.SetActive(false);
    }

    public static bool IsVisible()
    {
        return show;
    }
}
