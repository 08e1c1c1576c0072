/*
 * Marks a camera pose for CamControl: Awake copies the field of view from a Camera on the same
 * object and removes that Camera, leaving transform and fov; without one fov stays 0.
 */
using UnityEngine;

public enum CameraTargetType { menu, start, iab, achievement, pet_overview, cookie_overview, pet_screen, cookie_screen };

public class CameraTarget : MonoBehaviour
{
    public CameraTargetType type;

    public float fov { get; protected set; }
    public float timeFadeTo = -1f;

    void Awake()
    {
        Camera cam = GetComponent<Camera>();
        if (cam != null)
        {
            fov = cam.fieldOfView;

            GameObject.Destroy(cam);
        }
    }

    public void Apply(Camera _cam)
    {
        _cam.transform.position = transform.position;
        _cam.transform.rotation = transform.rotation;
        _cam.fieldOfView = fov;
    }
}
