using UnityEngine;

//! Item Drop Zones
/*! An item drop zone with its type and the item types that are allowed to drop at it. */
public class DropZone : MonoBehaviour {
    public DropZoneType dropZoneType;
    public AnimalTargetType[] allowedTypes;
}
