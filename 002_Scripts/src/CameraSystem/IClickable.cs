/*
 * Marks a tappable object; Start checks it is on SceneInput's clickable layer and defaults target
 * to its own IClickTarget.
 */
using UnityEngine;

public class IClickable : MonoBehaviour
{
    public IClickTarget target;
    public bool dragable = false;

    void Start()
    {
        if (gameObject.layer != SceneInput.layerClickable)
        {
            Debug.LogError("Clickable: " + gameObject.name + " layer not set to clickable!");
        }
        if (target == null)
        {
            target = GetComponent<IClickTarget>();
        }
    }
}
