/*
 * Shows a full-screen overlay picture chosen by type and reports when it is fully visible and when
 * it is gone again. Switch stores the two callbacks, activates only the variations whose type
 * matches and shows the group. The animation events then run the visible callback and start
 * hiding; once hidden, they run the hidden callback and turn every variation off.
 */
using UnityEngine;

[System.Serializable()]
public class OverlayPicture
{
    public string editorID;
    public OverlayType type;
    public GameObject obj;
}

public class OverlaySwitcher : UIGroup
{
    public OverlayPicture[] variations;

    /// <summary>
    /// Default to empty actions so the animation events can invoke them before any Switch call.
    /// </summary>
    public System.Action onOverlayVisible = () => {};
    public System.Action onOverlayHidden = () => {};

    private static OverlaySwitcher instance;

    public override void Init()
    {
        base.Init();
        instance = this;
        this.Reset();
    }

    public override void Reset()
    {
        for (int i = 0; i < this.variations.Length; i++)
        {
            this.variations[i].obj.SetActive(false);
        }
        base.Reset();
    }

    void Update()
    {

    }

    public override void OnAnimEvent(UIAnimEventType _type)
    {
        base.OnAnimEvent(_type);

        if (_type == UIAnimEventType.visible)
        {
            this.onOverlayVisible();
            // Clearing the show flag makes the overlay start hiding as soon as it is fully
            // visible.
            this.animator.SetBool("show", false);
        }
        else if (_type == UIAnimEventType.hidden)
        {
            this.onOverlayHidden();

            for (int i = 0; i < this.variations.Length; i++)
            {
                this.variations[i].obj.SetActive(false);
            }
        }
    }

    public static void Switch(OverlayType _type, System.Action _callbackOnOverlayVisible, System.Action _callbackOnOverlayHidden)
    {
        instance.onOverlayVisible = _callbackOnOverlayVisible;
        instance.onOverlayHidden = _callbackOnOverlayHidden;

        for (int i = 0; i < instance.variations.Length; i++)
        {
            // More than one variation may share a type, and all matching ones are shown.
            instance.variations[i].obj.SetActive(instance.variations[i].type == _type);
        }

        instance.Show(true, UIStateID.undef, UIStateID.undef, false);
    }

    public static bool transitionActive {
        get
        {
            return instance.active;
        }
    }
}
