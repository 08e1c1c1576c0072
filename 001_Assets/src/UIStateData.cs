/*
 * Serializable description of one UI state and the groups visible in it; Contains checks
 * membership by linear search.
 */
using System;
using UnityEngine;

[Serializable]
public class UIStateData
{
    public string       editorID;
    public UIStateID    id;
    public UIGroup[]    visibleGroups;

    public bool Contains(UIGroup _group)
    {
        for(int i = 0; i < visibleGroups.Length; i++)
        {
            if(visibleGroups[i] == _group)
                return true;
        }

        return false;
    }
}
