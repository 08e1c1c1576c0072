/*
 * Wraps the scene camera for CamControl: this rig's transform carries position and rotation, a
 * child Camera's local z encodes zoom, and its field of view is set directly. Setters drop writes
 * while locked or when the CamType does not allow that property. Awake fixes the speed constants
 * and derives the drag bounds from an optional area object, which it then hides.
 */
using UnityEngine;

public enum CamType { ortho, persp, orbit };

public class CamInterface : MonoBehaviour
{
    public Camera cam;
    public CamType type;
    /// <summary>
    /// Optional bounds object; only its x/z position and scale are used.
    /// </summary>
    public GameObject area;

    public float moveFactor { get; protected set; }
    public float maxZoom { get; protected set; }
    public float zoomSpeed { get; protected set; }
    public float moveSpeed { get; protected set; }
    public bool locked { get; protected set; }
    public Rect moveRect { get; protected set; }

    void Awake()
    {
        moveFactor = 10f;
        maxZoom = 5f;
        zoomSpeed = 2.5f;
        moveSpeed = 40f;
        if(area != null)
        {
            // Example: area at (10, 0, 20) with scale (30, 1, 40) gives x from -5 to 25 and z from
            // 0 to 40.
            moveRect = new Rect(area.transform.position.x - area.transform.localScale.x * 0.5f, area.transform.position.z - area.transform.localScale.z * 0.5f, area.transform.localScale.x, area.transform.localScale.z);
        }
        if (area != null) area.SetActive(false);
    }

    public Vector3 position
    {
        get
        {
            return transform.position;
        }

        set
        {
            if (!locked && type == CamType.ortho)
            {
                transform.position = value;
            }
        }
    }

    public Quaternion orientation
    {
        get
        {
            return transform.rotation;
        }

        set
        {
            if (!locked)
            {
                if (type == CamType.ortho || type == CamType.orbit)
                {
                    transform.rotation = value;
                }
            }
        }
    }

    public Vector3 rotation
    {
        get
        {
            return transform.eulerAngles;
        }

        set
        {
            if (!locked && type == CamType.ortho)
            {
                transform.eulerAngles = value;
            }
        }
    }

    /// <summary>
    /// Yaw of the child camera, which ApplyDrag uses to turn screen drags into world directions.
    /// </summary>
    public float GetViewRotation()
    {
        return cam.transform.eulerAngles.y;
    }

    public float zoomLevel
    {
        get
        {
            return cam.transform.localPosition.z / maxZoom;
        }
        set
        {
            if (!locked && type == CamType.ortho)
            {
                // Zoom 0..1 moves the child camera up to maxZoom units along local z: 0.4 gives 2.
                cam.transform.localPosition = new Vector3(0f, 0f, value * maxZoom);
            }
        }
    }

    public float fov
    {
        get
        {
            return cam.fieldOfView;
        }
        set
        {
            if (!locked)
            {
                cam.fieldOfView = value;
            }
        }
    }
}
