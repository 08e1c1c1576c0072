/*
 * Base class for animated UI panels driven by the Animator bools "show" and "hide_instant". Show
 * sets active and requests the animation. active is cleared only when an animation event reports
 * hidden, initialization or reinitialization, and a hidden event also notifies UISystem.
 * Subclasses override these hooks and usually call the base versions.
 */
using UnityEngine;

public class UIGroup : MonoBehaviour
{
    public Animator animator;

    public bool active { get; protected set; }

    public virtual void Init()
    {
        gameObject.SetActive(true);

        if(animator != null)
            animator.SetBool("show", false);

        active = false;
    }

    public virtual void OnButton(string _id)
    {
        SoundPlayer.Instance.Play(ESound.button);
    }

    public virtual void Reset() { }

    public virtual void ResetAnimator()
    {
        if(animator != null)
        {
            animator.Rebind();
            animator.SetBool("show", false);
        }
    }

    public virtual void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
    {
        if(_show == true)
            active = true;

        // An instant hide uses the separate hide_instant flag, which the later hidden event
        // clears.
        if(_instant == true && _show == false && animator != null)
            animator.SetBool("hide_instant", true);
        else if(animator != null)
            animator.SetBool("show", _show);
    }

    public virtual void OnAnimEvent(UIAnimEventType _type) { OnAnimEvent(_type, false); }

    public virtual void OnAnimEvent(UIAnimEventType _type, bool _instant)
    {
        if(_type == UIAnimEventType.hidden || _type == UIAnimEventType.initialization || _type == UIAnimEventType.reinitialization)
        {
            animator.SetBool("hide_instant", false);
            active = false;

            if(_instant == true || _type == UIAnimEventType.initialization || _type == UIAnimEventType.reinitialization)
                animator.SetBool("show", false);
            
            if(_type == UIAnimEventType.hidden)
                UISystem.OnGroupHidden(this, _type == UIAnimEventType.initialization);
        }
    }
	
	/// <summary>
	/// The default of true reports the back input as handled.
	/// </summary>
	public virtual bool OnBack()
	{
		return true;
	}
}
