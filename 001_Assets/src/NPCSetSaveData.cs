/*
 * Serializable NPC set state; DayCycle.SetSaveData loads it only when NPCs is non-empty and
 * Indices is set.
 */
using UnityEngine;

[System.Serializable]
public class NPCSetSaveData
{
    public int[] NPCs;
    public int[] Indices;
    public int CurrentIndex;
}
