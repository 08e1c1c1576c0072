/*
 * Turns touch and pointer input into static events used by CamControl and others. Update reads
 * two-finger pinches directly, while the tap and drag handlers take event-system pointer data;
 * taps and drag starts are ignored while the camera is moving. A drag keeps the clickable under
 * its start point in draggedClickable until drag end, which also classifies short fast drags as
 * swipes. Distances are scaled by the screen diagonal or by screen width and height, so thresholds
 * do not depend on resolution.
 */
using UnityEngine;
using System;

public enum Direction { left, right, up, down };

public class SceneInput : MonoBehaviour
{
    public Canvas canvas;

    /// <summary>
    /// Multiplier from pinch change (as a fraction of the screen diagonal) to the value sent
    /// through onZoom.
    /// </summary>
    public float zoomFactor = 2f;

    /// <summary>
    /// Reciprocal of the screen diagonal in pixels, computed once in Awake.
    /// </summary>
    private float screenDiagonalInv;
    /// <summary>
    /// Result of the latest Raycast, shared statically and overwritten by each call.
    /// </summary>
    public static RaycastHit hitInfo;

    /// <summary>
    /// Bit masks for Physics.Raycast: layer 8 gives 256, layer 9 gives 512.
    /// </summary>
    private const int layerMaskClickable = 1 << layerClickable;
    private const int layerMaskShelf = 1 << layerShelf;

    public const int layerClickable = 8;
    public const int layerShelf = 9;

    private const float maxRaycastDist = 100f;

    /// <summary>
    /// Measured after scaling x by screen width and y by screen height.
    /// </summary>
    private const float minSwipeDistance = 0.25f;
    private const float maxSwipeDuration = 1f;
    /// <summary>
    /// Degrees of tolerance around each axis; a swipe outside all four bands raises no event.
    /// </summary>
    private const float maxSwipeAngle = 10f;
    /// <summary>
    /// Fraction of the screen diagonal: on 1920x1080 (about 2203 px) a tap may move about 110 px.
    /// </summary>
    private const float maxTapDistance = 0.05f;

    private Vector2 swipeStartPoint;//input position at drag begin
    private float swipeStartTime;

    /// <summary>
    /// Clickable under the pointer at drag begin, cleared at drag end.
    /// </summary>
    public static IClickable draggedClickable { get; protected set; }

    /// <summary>
    /// Each event starts as an empty delegate so it can be raised without a null check.
    /// </summary>
    public static Action<float> onZoom = delegate { };
    public static Action<Vector2, Vector2, IClickable> onDragBegin = delegate { };
    public static Action<Vector2, Vector2, IClickable> onDrag = delegate { };
    public static Action<Vector2, IClickable> onDragRel = delegate { };
    public static Action<Vector2, GameObject, IClickable> onDragEnd = delegate { };
    public static Action<GameObject> onTap = delegate { };
    public static Action<Direction> onSwipe = delegate { };

    void Awake()
    {
        Init();
    }

    void Init()
    {
        screenDiagonalInv = 1f / Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
    }

    void Update()
    {
        //calculate pinching zoom
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float curMagnitude = (touchZero.position - touchOne.position).magnitude;

            // Example: on 1920x1080, fingers moving 220 px further apart give about 0.1, so
            // onZoom(0.2) with zoomFactor 2.
            float diff = (curMagnitude - prevMagnitude) * screenDiagonalInv;

            // Fingers that hold still raise no event.
            if (diff != 0f)
            {
                onZoom(diff * zoomFactor);
            }
        }
    }

    public void OnClick()
    {

    }

    /// <summary>
    /// Raises onTap with the clickable-layer object under the release point, or null when nothing
    /// is hit.
    /// </summary>
    public void OnTap(UnityEngine.EventSystems.BaseEventData _data)
    {
        if (!CamControl.IsAtTarget())
        {
            return;
        }

        //check if user only touched the screen to much
        Vector2 distance = ((UnityEngine.EventSystems.PointerEventData)_data).position - ((UnityEngine.EventSystems.PointerEventData)_data).pressPosition;
        float tapDistance = distance.magnitude * screenDiagonalInv;
        if (tapDistance > maxTapDistance)
        {
            return;
        }

        GameObject obj = Raycast(((UnityEngine.EventSystems.PointerEventData)_data).position.x, ((UnityEngine.EventSystems.PointerEventData)_data).position.y);

        onTap(obj);
    }

    /// <summary>
    /// Records the start time (real time, unaffected by time scale) and point for swipe detection,
    /// plus the clickable under the pointer.
    /// </summary>
    public void OnDragBegin(UnityEngine.EventSystems.BaseEventData _data)
    {
        if (!CamControl.IsAtTarget())
        {
            return;
        }

        swipeStartTime = Time.realtimeSinceStartup;
        swipeStartPoint = ((UnityEngine.EventSystems.PointerEventData)_data).position;

        GameObject obj = Raycast(((UnityEngine.EventSystems.PointerEventData)_data).position.x, ((UnityEngine.EventSystems.PointerEventData)_data).position.y);

        IClickable item = (obj != null) ? obj.GetComponent<IClickable>() : null;
        draggedClickable = item;

        onDragBegin(((UnityEngine.EventSystems.PointerEventData)_data).position, ((UnityEngine.EventSystems.PointerEventData)_data).delta, item);
    }

    public void OnDragEnd(UnityEngine.EventSystems.BaseEventData _data)
    {
        // Swipe detection only runs when the dragged object is not a draggable clickable, so
        // moving items never counts as a swipe.
        if (draggedClickable == null || !draggedClickable.dragable)
        {
            //check triggered swipe
            if (Time.realtimeSinceStartup - swipeStartTime <= maxSwipeDuration)
            {
                Vector2 diff = ((UnityEngine.EventSystems.PointerEventData)_data).position - swipeStartPoint;
                // Example: on 1000x2000, 300 px right gives 0.3 and counts; 200 px up gives 0.1
                // and does not.
                if (new Vector2(diff.x / Screen.width, diff.y / Screen.height).magnitude >= minSwipeDistance)
                {
                    // Measured from straight up: right is +90, left -90, down near ±180.
                    float angle = Angle(new Vector2(0f, 1f), diff);

                    if (angle >= -maxSwipeAngle && angle <= maxSwipeAngle)
                    {
                        onSwipe(Direction.up);
                    }
                    else if (angle >= (180f - maxSwipeAngle) || angle <= (-180f + maxSwipeAngle))
                    {
                        onSwipe(Direction.down);
                    }
                    else if (angle >= (90f - maxSwipeAngle) && angle <= (90 + maxSwipeAngle))
                    {
                        onSwipe(Direction.right);
                    }
                    else if (angle >= (-90 - maxSwipeAngle) && angle <= (-90 + maxSwipeAngle))
                    {
                        onSwipe(Direction.left);
                    }
                }
            }
        }

        // onDragEnd is raised swipe or not, with the object under the release point, before the
        // dragged clickable is forgotten.
        GameObject obj = Raycast(((UnityEngine.EventSystems.PointerEventData)_data).position.x, ((UnityEngine.EventSystems.PointerEventData)_data).position.y);

        onDragEnd(((UnityEngine.EventSystems.PointerEventData)_data).position, obj, draggedClickable);
        draggedClickable = null;
    }

    /// <summary>
    /// Sends the pixel delta through onDrag and the same delta as screen fractions through
    /// onDragRel; 10 px on a 1000 px wide screen gives 0.01.
    /// </summary>
    public void OnDrag(UnityEngine.EventSystems.BaseEventData _data)
    {
        onDrag(((UnityEngine.EventSystems.PointerEventData)_data).position, ((UnityEngine.EventSystems.PointerEventData)_data).delta, draggedClickable);
        onDragRel(new Vector2(((UnityEngine.EventSystems.PointerEventData)_data).delta.x / Screen.width, ((UnityEngine.EventSystems.PointerEventData)_data).delta.y / Screen.height), draggedClickable);
    }

    /// <summary>
    /// Signed angle in degrees from a to b, the atan2 of cross and dot of the normalized vectors;
    /// with a = (0, 1), b = (1, 0) gives 90.
    /// </summary>
    private float Angle(Vector2 a, Vector2 b)
    {
        Vector2 p = a.normalized;
        Vector2 q = b.normalized;

        float dot = p.x * q.x + p.y * q.y;
        float det = p.y * q.x - p.x * q.y;

        return Mathf.Atan2(det, dot) * Mathf.Rad2Deg;
    }

    public static GameObject Raycast(float _x, float _y)
    {
        return Raycast(_x, _y, layerMaskClickable);
    }

    public static GameObject RaycastItemDrop(float _x, float _y)
    {
        // Same cast with the shelf layer added to the mask.
        return Raycast(_x, _y, layerMaskClickable | layerMaskShelf);
    }

    /// <summary>
    /// Casts from Camera.main through the screen point, up to 100 units; returns the hit collider's
    /// object or null.
    /// </summary>
    public static GameObject Raycast(float _x, float _y, int _mask)
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(_x, _y, 0f));
        bool hit = Physics.Raycast(ray, out hitInfo, maxRaycastDist, _mask);
        if (hit)
        {
            GameObject target = hitInfo.collider.gameObject;
            if (target != null)
            {
                return target;
            }
        }

        return null;
    }
}
