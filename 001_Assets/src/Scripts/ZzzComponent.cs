/*
 * Searches the component's own GameObject and then each parent in turn for a component of type T,
 * optionally skipping inactive objects.
 */
using UnityEngine;

public static class ZzzComponent
{
    public static T GetComponentInParent<T>(this Component self, bool includeInactive) where T : class
    {
        if(self == null)
        {
            return null;
        }

        T component = null;

        if(includeInactive)
        {
            component = self.GetComponent<T>();
        }
        else if(self.gameObject.activeInHierarchy)
        {
            // IMPORTANT: Only check the current GameObject if it is active!
            component = self.GetComponent<T>();
        }

        // The climb continues even when this object was skipped as inactive; the skip applies only
        // to that object itself.
        if(component != null)
        {
            return component;
        }

        var transform = self.transform;
        var parent = transform.parent;

        // The recursion ends at the root, whose parent is null.
        if(parent == transform || parent == null)
        {
            return null;
        }

        return GetComponentInParent<T>(parent, includeInactive);
    }
}
