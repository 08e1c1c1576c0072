/*
 * Base behaviour for one popup window. It holds the icon, text and button references that the
 * manager fills in. When the popup is shown or closed, it switches button interactivity and an
 * optional AudioSource. Subclasses override OnShow and OnClose and call these base versions.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
	public PopupType	type;
    public Image[]      icons;
    public Text[]       texts;

    public Button       btnClose;
    public Button       btnYes;
    public Button       btnNo;
	
	public virtual void OnShow()
    {
        if(Options.playMusic == true)
        {
            AudioSource source = GetComponent<AudioSource>();
            if(source != null)
                source.Play();
        }

        EnableButton(btnClose, true);
        EnableButton(btnYes, true);
        EnableButton(btnNo, true);
    }

    public virtual void OnClose()
    {
        AudioSource source = GetComponent<AudioSource>();

        EnableButton(btnClose, false);
        EnableButton(btnYes, false);
        EnableButton(btnNo, false);

        if(source != null)
            source.Stop();
    }

    /// <summary>
    /// Null buttons are skipped, so a popup may leave any of its three buttons unassigned.
    /// </summary>
    protected virtual void EnableButton(Button _btn, bool _enabled)
    {
        if(_btn != null)
            _btn.interactable = _enabled;
    }
}
