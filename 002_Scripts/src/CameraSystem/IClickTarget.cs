/*
 * Base for objects that move the camera when clicked: OnClick tells the previously selected target
 * it is left, records itself as selected, runs OnEnter and moves the camera to camTargetEnter in
 * camTargetMode. Without an enter target nothing happens, though true is still returned.
 */
using UnityEngine;

public class IClickTarget : MonoBehaviour
{
    public CameraTarget camTargetEnter;
    public CameraTarget camTargetLeave;

    public static IClickTarget selectedClickTarget;

    public CamMode camTargetMode = CamMode.fix;

    public virtual bool OnClick(IClickable _clickable)
    {
        if (camTargetEnter != null)
        {
            if (selectedClickTarget != null)
            {
                selectedClickTarget.OnLeave(this);
            }
            selectedClickTarget = this;

            OnEnter();

            CamControl.SetMode(camTargetMode, new MovePosition(camTargetEnter), camTargetEnter.timeFadeTo);
        }

        return true;
    }

    public virtual void OnEnter() { }

    public virtual void OnCammArrived() { }

    public virtual void OnLeave(IClickTarget _new) { }
}
