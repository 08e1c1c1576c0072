/*
 * Queues popup requests and shows them one at a time on a single animated UI group, with the head
 * of the list being the popup on screen. Show appends a PopupCall and, if nothing is showing,
 * starts the group animation and applies the first entry. A button press invokes the head's
 * callback, closes and removes it, then either triggers a "switch" animation or hides the group.
 * Animation events reported back through OnAnimEvent apply the next queued entry. popupActive
 * stays true until the queue has drained and the hide animation has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PopupManager : UIGroup
{
    public Popup[]              popups;
    public GameObject           windowsParent;

    List<PopupCall>             popupsToShow    = new List<PopupCall>();
    /// <summary>
    /// True from the first Show until the hidden event finds the queue empty; while it is true, new
    /// requests only join the queue.
    /// </summary>
    bool                        popupActive     = false;

    public override void Init()
    {
        windowsParent.SetActive(true);
        Reset();

        base.Init();
    }

    /// <summary>
    /// Hides every popup object and drops all pending requests without invoking their callbacks.
    /// </summary>
    public override void Reset()
    {
        for(int i = 0; i < popups.Length; i++)
            popups[i].gameObject.SetActive(false);
        
        popupActive = false;

        if(popupsToShow.Count > 0)
            popupsToShow.Clear();

        base.Reset();
    }

    public void Show(PopupType _type, string[] _texts, Sprite[] _sprites, Action<PopupRetval> _callback)
    {
        popupsToShow.Add(new PopupCall(_type, _texts, _sprites, _callback));
        
        if(popupActive == false)
        {
            popupActive = true;
            base.Show(true, UIStateID.undef, UIStateID.undef, false);
            Apply();
        }
    }

    public override void OnButton(string _id)
    {
        base.OnButton(_id);

        // The head must already have been applied, with its instance set, before a button can
        // resolve it; otherwise nothing is closed.
        if(popupsToShow.Count < 1 || popupsToShow[0] == null || popupsToShow[0].instance == null)
        {
            Debug.LogError("PopupManager OnButton() - no popup!");
            return;
        }
        
        // Ids other than close, yes or no skip the callback but still close the popup below.
        if(_id.Equals("close"))
            popupsToShow[0].callback.Invoke(PopupRetval.undef);
        else if(_id.Equals("yes"))
            popupsToShow[0].callback.Invoke(PopupRetval.yes);
        else if(_id.Equals("no"))
            popupsToShow[0].callback.Invoke(PopupRetval.no);

        if(popupsToShow.Count > 0)
        {
            popupsToShow[0].instance.OnClose();
            popupsToShow.RemoveAt(0);
        }
        else
            Debug.LogError("Close Popup, but no popup in list!");

        // With more entries queued, the switch animation leads to a switched event that applies
        // the next one; otherwise the hide animation leads to the hidden event.
        if(popupsToShow.Count > 0)
            animator.SetTrigger("switch");
        else
            animator.SetBool("show", false);

        SoundPlayer.Instance.Play(ESound.button);
    }

    private void Apply()
    {
        if(popupsToShow == null || popupsToShow.Count < 1)
            return;

        Popup popup = FindPopup(popupsToShow[0].type);
        
        if(popup == null)
        {
            Debug.LogError("popup type " + popupsToShow[0].type.ToString() + " not found!");
            return;
        }

        // Texts and sprites are matched by index, and missing, null or empty entries keep what the
        // prefab already shows. Example: three Text fields and texts {"A", ""} change only the
        // first field.
        if(popup.texts != null && popupsToShow[0].texts != null)
        {
            for(int i = 0; i < popup.texts.Length; i++)
            {
                if(popupsToShow[0].texts.Length > i && string.IsNullOrEmpty(popupsToShow[0].texts[i]) == false)
                    popup.texts[i].text = popupsToShow[0].texts[i];
            }
        }

        if(popup.icons != null && popupsToShow[0].sprites != null)
        {
            for(int i = 0; i < popup.icons.Length; i++)
            {
                if(popupsToShow[0].sprites.Length > i && popupsToShow[0].sprites[i] != null)
                    popup.icons[i].sprite = popupsToShow[0].sprites[i];
            }
        }

        // Button layout per type: buyDeco offers close and yes, the plain info types offer only
        // close, and every other type shows all three.
        switch(popupsToShow[0].type)
        {
            case PopupType.buyDeco:
                SetButtonActive(popup.btnClose, true);
                SetButtonActive(popup.btnYes, true);
                SetButtonActive(popup.btnNo, false);
                break;
            case PopupType.iconText:
            case PopupType.simpleText:
            case PopupType.matchSuccess:
                SetButtonActive(popup.btnClose, true);
                SetButtonActive(popup.btnYes, false);
                SetButtonActive(popup.btnNo, false);
                break;
            default:
                SetButtonActive(popup.btnClose, true);
                SetButtonActive(popup.btnYes, true);
                SetButtonActive(popup.btnNo, true);
                break;
        }

        popup.OnShow();
        // Stored so that OnButton can close this popup later.
        popupsToShow[0].instance = popup;

        // Only popups whose type matches the head stay active.
        for(int i = 0; i < popups.Length; i++)
            popups[i].gameObject.SetActive(popups[i].type == popupsToShow[0].type);
    }

    private Popup FindPopup(PopupType _type)
    {
        for(int i = 0; i < popups.Length; i++)
        {
            if(popups[i].type == _type)
                return popups[i];
        }
        
        Debug.LogError("Popup (FindPopup) - popup not found: " + _type.ToString());
        return null;
    }

    public override void OnAnimEvent(UIAnimEventType _type)
    {
        if(_type == UIAnimEventType.switched)
            Apply();
        else if(_type == UIAnimEventType.hidden)
        {
            // The group finished hiding while entries remained, for instance ones queued during
            // the hide animation, so the next entry is applied and the group is shown again.
            if(popupsToShow.Count > 0)
            {
                Apply();
                animator.SetBool("show", true);
            }
            else
            {
                // Only from this point can a new Show restart the group.
                popupActive = false;
                base.OnAnimEvent(_type);
            }
        }
        else if(_type == UIAnimEventType.reinitialization)
            Reset();
    }

    private void SetButtonActive(Button _btn, bool _active)
    {
        if(_btn != null)
            _btn.gameObject.SetActive(_active);
    }

    public bool IsPopupOpen()
    {
        return popupsToShow.Count > 0;
    }
	
	/// <summary>
	/// Back closes the current popup the same way the close button does and consumes the input;
	/// with no popup open it returns false, unlike the base class.
	/// </summary>
	public override bool OnBack()
	{
		if (IsPopupOpen())
		{
			OnButton("close");
			return true;
		}
		
		return false;
	}
}
