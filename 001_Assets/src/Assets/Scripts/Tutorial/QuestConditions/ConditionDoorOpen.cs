/*
 * Fulfilled while Box's door is open; with no box assigned, it always passes.
 */
using UnityEngine;

public class ConditionDoorOpen : QuestCondition {
    public AnimalBox Box;

    [HideInInspector]
    public override bool IsFulfilled()
    {
        if (Box == null) return true;
        return  Box.IsDoorOpen();
    }
}
