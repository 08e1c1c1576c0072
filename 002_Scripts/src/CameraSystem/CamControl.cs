/*
 * Drives the scene camera between fixed poses and a draggable, zoomable free mode. SetMode starts
 * every move: it saves the free pose when leaving free mode, then either jumps at once or starts a
 * timed interpolation. Update advances that interpolation, steps zoom, applies drag inertia and
 * glides x and z toward the target, then writes the result through CamInterface. Input comes from
 * static SceneInput events, so Awake must set the static instance before any static method or
 * input handler runs. Clicks go through IClickTarget; SetFreeMode later uses the last clicked
 * target's leave pose.
 */
using UnityEngine;
using System;

public enum CamMode { fix, free };

public class CamControl : MonoBehaviour
{
    /// <summary>
    /// All pose, fov and zoom output goes through this in Apply; when it is null Apply logs an
    /// error and writes nothing.
    /// </summary>
    public CamInterface cam;

    /// <summary>
    /// SetMode searches these in order by type, and the first match wins.
    /// </summary>
    public CameraTarget[] standardTargets;

    /// <summary>
    /// SetMode assigns this last, so its free-mode save step still sees the mode being left.
    /// </summary>
    public static CamMode mode { get; protected set; }

    /// <summary>
    /// Zoom saved when SetMode leaves free mode and restored as the zoom target on return; fixed
    /// mode always aims at zoom 0.
    /// </summary>
    private float lastFreeZoom;
    private float curZoom;
    /// <summary>
    /// Update steps curZoom toward this at cam.zoomSpeed per second without overshooting.
    /// </summary>
    private float targetZoom;
    /// <summary>
    /// Pose applied every frame: interpolated during a transition, and afterwards its x and z glide
    /// toward targetPosition.
    /// </summary>
    private MovePosition curPosition;
    /// <summary>
    /// Interpolation origin, taken from curPosition when a timed transition begins.
    /// </summary>
    private MovePosition startPosition;
    /// <summary>
    /// End pose of the transition; in free mode drags move it and curPosition follows.
    /// </summary>
    private MovePosition targetPosition;

    /// <summary>
    /// SetFreeMode uses this clickable's target leave pose and then clears it.
    /// </summary>
    private IClickable lastClickable;
    /// <summary>
    /// Pose saved when leaving free mode; SetFreeMode returns here when no leave pose applies.
    /// </summary>
    private MovePosition lastFreePosition;

    /// <summary>
    /// Runs from 0 to 1; 1 or more means arrived, which IsAtTarget reports to SceneInput to block
    /// taps and drag starts.
    /// </summary>
    private float transitionProgress;
    /// <summary>
    /// Progress per second, 1 / duration; a negative duration gives 2, which is 0.5 seconds.
    /// </summary>
    private float transitionSpeed;
    /// <summary>
    /// Makes onTransitionFinished fire once per transition.
    /// </summary>
    private bool transitionFinished;

    public const float transitionStandardTime = 0.5f;

    private bool dragActiv = false;
    /// <summary>
    /// Smoothed drag vector in screen fractions that keeps moving the target after release.
    /// </summary>
    private Vector2 dragSpeed = new Vector2();
    /// <summary>
    /// Weight of the newest drag vector: from zero speed, a vector of 0.1 gives 0.07.
    /// </summary>
    public const float dragSpeedAddFactor = 0.7f;
    /// <summary>
    /// Per-frame decay: a speed of 0.1 falls below 0.001 and stops after 44 frames.
    /// </summary>
    public const float dragSpeedFadeFactor = 0.9f;

    public static CamControl instance;

    /// <summary>
    /// Mode is set to fix before SetMode so the startup pose is not saved as a free pose; the
    /// camera's current pose is the origin, then time 0 jumps straight to the menu target.
    /// </summary>
    void Awake()
    {
        instance = this;

        mode = CamMode.fix;

        curPosition = new MovePosition(instance.cam.position, instance.cam.orientation, instance.cam.fov);

        SetMode(CamMode.fix, CameraTargetType.menu, 0f);
    }

    void Start()
    {
        //add input callbacks
        SceneInput.onZoom += OnZoom;
        SceneInput.onTap += OnTap;
        SceneInput.onSwipe += OnSwipe;
        SceneInput.onDragRel += OnDragRel;
        SceneInput.onDragEnd += OnDragEnd;
    }

    /// <summary>
    /// The input events are static, so handlers left attached would keep calling into this
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        SceneInput.onZoom -= OnZoom;
        SceneInput.onTap -= OnTap;
        SceneInput.onSwipe -= OnSwipe;
        SceneInput.onDragRel -= OnDragRel;
        SceneInput.onDragEnd -= OnDragEnd;
    }

    /// <summary>
    /// Picks the free-mode pose in order: the last clicked target's leave pose (telling that target
    /// it is left and forgetting it), then the pose saved when free mode was last left, then the
    /// standard start target; _instant forces time 0.
    /// </summary>
    public static void SetFreeMode(bool _instant)
    {
        if (instance.lastClickable != null && instance.lastClickable.target != null && instance.lastClickable.target.camTargetLeave != null)
        {
            instance.lastClickable.target.OnLeave(null);
            // timeFadeTo defaults to -1, which SetMode turns into a 0.5 second transition.
            SetMode(CamMode.free, new MovePosition(instance.lastClickable.target.camTargetLeave), _instant ? 0f : instance.lastClickable.target.camTargetLeave.timeFadeTo);
            instance.lastClickable = null;
        }
        else if (instance.lastFreePosition != null)
        {
            SetMode(CamMode.free, instance.lastFreePosition, _instant ? 0f : transitionStandardTime);
        }
        else
        {
            SetMode(CamMode.free, CameraTargetType.start, _instant ? 0f : transitionStandardTime);
        }
    }

    public static bool SetMode(CamMode _mode, CameraTargetType _type)
    {
        return SetMode(_mode, _type, transitionStandardTime);
    }

    /// <summary>
    /// Returns false and changes nothing when no standard target has this type.
    /// </summary>
    public static bool SetMode(CamMode _mode, CameraTargetType _type, float _transitionTime)
    {
        for (int i = 0; i < instance.standardTargets.Length; i++)
        {
            if (instance.standardTargets[i].type == _type)
            {
                SetMode(_mode, new MovePosition(instance.standardTargets[i]), _transitionTime);
                return true;
            }
        }
        return false;
    }

    public static void SetMode(CamMode _mode, CameraTarget _target)
    {
        SetMode(_mode, new MovePosition(_target));
    }

    public static void SetMode(CamMode _mode, CameraTarget _target, float _transitionTime)
    {
        SetMode(_mode, new MovePosition(_target), _transitionTime);
    }

    public static void SetMode(CamMode _mode, MovePosition _pos)
    {
        SetMode(_mode, _pos.pos, _pos.rot.eulerAngles, _pos.fov);
    }

    public static void SetMode(CamMode _mode, MovePosition _pos, float _transitionTime)
    {
        SetMode(_mode, _pos.pos, _pos.rot.eulerAngles, _pos.fov, _transitionTime);
    }

    public static void SetMode(CamMode _mode, Vector3 _pos, Vector3 _euler, float _fov)
    {
        SetMode(_mode, _pos, _euler, _fov, transitionStandardTime);
    }

    /// <summary>
    /// Every overload ends here; _time 0 jumps, any other value interpolates.
    /// </summary>
    public static void SetMode(CamMode _mode, Vector3 _pos, Vector3 _euler, float _fov, float _time)
    {
        // Switching from one free pose to another also overwrites the saved free pose.
        if (mode == CamMode.free)
        {
            instance.lastFreePosition = new MovePosition(instance.curPosition);
            instance.lastFreeZoom = instance.curZoom;
        }

        // Inertia in Update calls ApplyDrag in any mode, so clearing the drag state keeps leftover
        // momentum from pushing a fixed target.
        if (_mode == CamMode.fix)
        {
            instance.dragActiv = false;
            instance.dragSpeed = Vector2.zero;
            instance.targetZoom = instance.curZoom;
        }

        // The instant path snaps pose and zoom and calls onTransitionFinished synchronously, while
        // mode still holds the previous value.
        if (_time == 0f)
        {
            instance.transitionProgress = 1f;
            instance.curPosition = new MovePosition(_pos, _euler, _fov);
            instance.targetPosition = new MovePosition(instance.curPosition);
            instance.curZoom = instance.targetZoom = (_mode == CamMode.free) ? instance.lastFreeZoom : 0f;

            instance.transitionFinished = true;
            onTransitionFinished();
        }
        else
        {
            instance.transitionProgress = 0f;
            instance.transitionFinished = false;
            // Example: 0.25 s gives speed 4; -1 gives speed 2, that is 0.5 s.
            instance.transitionSpeed = _time < 0f ? 2f : 1f / _time;
            instance.startPosition = new MovePosition(instance.curPosition);
            instance.targetPosition = new MovePosition(_pos, _euler, _fov);
            instance.targetZoom = (_mode == CamMode.free) ? instance.lastFreeZoom : 0f;
        }
        // On a timed transition curPosition is still the old pose, so only an instant jump changes
        // the camera here.
        Apply(instance.curPosition, instance.curZoom);
        mode = _mode;
    }

    /// <summary>
    /// CamInterface setters may drop some of these values depending on its type and lock.
    /// </summary>
    private static void Apply(MovePosition _pos, float _zoom)
    {
        if (instance.cam == null)
        {
            Debug.LogError("CamControl: Apply - no cam is set!");
            return;
        }
        instance.cam.orientation = _pos.rot;
        instance.cam.position = _pos.pos;
        instance.cam.fov = _pos.fov;
        instance.cam.zoomLevel = _zoom;
    }

    /// <summary>
    /// Starts as an empty delegate so it can be invoked without a null check.
    /// </summary>
    public static System.Action onTransitionFinished = delegate { };

    /// <summary>
    /// Each frame advances the transition, steps zoom, decays drag inertia, glides toward the
    /// target once arrived, applies the result, and fires the finish callback once things settle.
    /// </summary>
    void Update()
    {
        bool exec = false;

        //check if cam is in transition between positions
        //calculate cam position between source and target position with diff time as factor
        if (transitionProgress < 1f)
        {
            // Example: with speed 2 at 60 frames per second, each frame adds about 0.033.
            transitionProgress += transitionSpeed * Time.deltaTime;
            if (transitionProgress >= 1f)
            {
                // Snapping on the last step keeps the interpolation factor from exceeding 1.
                curPosition = new MovePosition(targetPosition);
            }
            else
            {
                curPosition = MovePosition.Lerp(startPosition, targetPosition, transitionProgress);
            }

            exec = true;
        }

        //check if cam is in transition of zoom state
        if (Mathf.Abs(targetZoom - curZoom) > 0.001f)
        {
            exec = true;
            if (curZoom < targetZoom)
            {
                // Example: zoomSpeed 2.5 takes zoom from 0 to 1 in 0.4 s, and the Clamp stops the
                // last step at the target.
                curZoom = Mathf.Clamp(curZoom + Time.deltaTime * cam.zoomSpeed, curZoom, targetZoom);
            }
            else
            {
                curZoom = Mathf.Clamp(curZoom - Time.deltaTime * cam.zoomSpeed, targetZoom, curZoom);
            }
        }

        //check if dragging inertia is in action
        if (!dragActiv && dragSpeed.magnitude > 0f)
        {
            // Decay is applied per frame, so the glide time depends on frame rate.
            dragSpeed *= dragSpeedFadeFactor;
            if (dragSpeed.magnitude < 0.001f)
            {
                dragSpeed = Vector2.zero;
            }
            else
            {
                ApplyDrag(dragSpeed);
            }
        }

        // After arrival only x and z glide, at cam.moveSpeed units per second; Normalize leaves a
        // zero difference at zero.
        if (transitionProgress >= 1f)
        {
            Vector3 diff = new Vector3(targetPosition.pos.x - curPosition.pos.x, 0f, targetPosition.pos.z - curPosition.pos.z);
            diff.Normalize();
            diff *= cam.moveSpeed * Time.deltaTime;
            // Clamp bounds are ordered by direction so the step ends exactly at the target; at
            // moveSpeed 40 and 60 frames per second each step is about 0.67 units.
            curPosition.pos.x = Mathf.Clamp(curPosition.pos.x + diff.x, (diff.x > 0f) ? curPosition.pos.x : targetPosition.pos.x, (diff.x > 0f) ? targetPosition.pos.x : curPosition.pos.x);
            curPosition.pos.z = Mathf.Clamp(curPosition.pos.z + diff.z, (diff.z > 0f) ? curPosition.pos.z : targetPosition.pos.z, (diff.z > 0f) ? targetPosition.pos.z : curPosition.pos.z);
        }

        Apply(curPosition, curZoom);

        // The callback waits for a frame with no transition or zoom step, so it fires one frame
        // after arrival and after zoom settles; glide and inertia do not delay it.
        if (!exec)
        {
            if (transitionProgress >= 1f && !transitionFinished)
            {
                transitionFinished = true;
                onTransitionFinished();
            }
        }
    }

    /// <summary>
    /// True once progress reaches 1, even while zoom or glide are still moving.
    /// </summary>
    public static bool IsAtTarget()
    {
        return (instance.transitionProgress >= 1f);
    }

    /// <summary>
    /// Pinch input only acts in free mode; targetZoom stays within 0..1, which CamInterface scales
    /// by maxZoom.
    /// </summary>
    public void OnZoom(float _value)
    {
        if (mode == CamMode.free)
        {
            targetZoom = Mathf.Clamp01(targetZoom + _value);
        }
    }

    /// <summary>
    /// A tap on nothing or on an object without IClickable passes null, which OnClickable ignores.
    /// </summary>
    public void OnTap(GameObject _obj)
    {
        OnClickable((_obj != null) ? _obj.GetComponent<IClickable>() : null);
    }

    public static void OnClickable(IClickable _clickable)
    {
        if (_clickable == null) return;
        if (_clickable.target == null)
        {
            Debug.LogError("Clickable: " + _clickable.gameObject.name + " layer not set to clickable!");
            return;
        }
        _clickable.target.OnClick(_clickable);
        // Stored even when OnClick does nothing, so a later SetFreeMode can use this target's
        // leave pose.
        instance.lastClickable = _clickable;
    }

    /// <summary>
    /// Swipe directions arrive from SceneInput but are not acted on.
    /// </summary>
    public void OnSwipe(Direction _dir)
    {
    }

    /// <summary>
    /// Ignored outside free mode and during transitions; _vec moves the target at once and is
    /// blended into the inertia speed.
    /// </summary>
    public void OnDragRel(Vector2 _vec, IClickable _obj)
    {
        if (mode != CamMode.free || transitionProgress < 1f) return;
        dragActiv = true;
        ApplyDrag(_vec);
        dragSpeed = Vector2.Lerp(dragSpeed, _vec, dragSpeedAddFactor);
    }

    public void OnDragEnd(Vector2 _vec, GameObject _target, IClickable _obj)
    {
        dragActiv = false;
    }

    /// <summary>
    /// Turns a screen-fraction drag into a world x/z move by rotating it by the negated camera yaw.
    /// </summary>
    public void ApplyDrag(Vector2 _vec)
    {
        float sin = Mathf.Sin((float)Math.PI / 180f * -cam.GetViewRotation());
        float cos = Mathf.Cos((float)Math.PI / 180f * -cam.GetViewRotation());
        // Subtracting makes the view follow the finger; example at yaw 0 with moveFactor 10: a
        // drag of 0.1 screen width moves the target 1 unit toward -x.
        targetPosition.pos.x -= (_vec.x * cos - _vec.y * sin) * cam.moveFactor;
        targetPosition.pos.z -= (_vec.y * cos + _vec.x * sin) * cam.moveFactor;

        //ensure limited cam area
        if (cam.area != null)
        {
            // moveRect holds the area's x range in x and its z range in y.
            targetPosition.pos.x = Mathf.Clamp(targetPosition.pos.x, cam.moveRect.min.x, cam.moveRect.max.x);
            targetPosition.pos.z = Mathf.Clamp(targetPosition.pos.z, cam.moveRect.min.y, cam.moveRect.max.y);
        }
    }
}
