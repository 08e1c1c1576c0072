/*
 * Transform helpers: resetting the local transform, building a slash-separated name path from the
 * root, a depth-first case-insensitive search by name, and collecting all descendants into a list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ZzzTransform
{
    public static void MakeLocalIdentity(this Transform self)
    {
        self.localPosition = Vector3.zero;
        self.localRotation = Quaternion.identity;
        self.localScale = Vector3.one;
    }

    public static string GetHierarchyPath(this Transform self)
    {
        if(self == null)
        {
            return string.Empty;
        }

        string name = self.name;
        int ancestorCount = 0;
        // At most 100 ancestors are prepended; for C under B under root A the result is "A/B/C".
        for(Transform parent = self.parent; parent != null && ancestorCount < 100; parent = parent.parent)
        {
            ancestorCount++;
            name = parent.name + '/' + name;
        }

        return name;
    }

    public static Transform FindChildIgnoreCase(this Transform self, string name)
    {
        if(self == null)
        {
            return null;
        }

        // The transform itself is checked before its children, and the search is depth-first, so a
        // deep match under an earlier child wins over a later direct child.
        if(self != null && string.Equals(self.name, name, System.StringComparison.OrdinalIgnoreCase))
        {
            return self;
        }

        for(int i = 0, icount = self.childCount; i < icount; ++i)
        {
            Transform child = FindChildIgnoreCase(self.GetChild(i), name);
            if(child != null)
            {
                return child;
            }
        }

        return null;
    }

    public static void GetAllChildren(this Transform self, List<Transform> list)
    {
        if(self == null)
        {
            return;
        }

        for(int i = 0, icount = self.childCount; i < icount; ++i)
        {
            Transform child = self.GetChild(i);
            // Descendants are added in pre-order, each child followed by its own subtree, and the
            // list is appended to without being cleared.
            list.Add(child);
            GetAllChildren(child, list);
        }
    }
}
