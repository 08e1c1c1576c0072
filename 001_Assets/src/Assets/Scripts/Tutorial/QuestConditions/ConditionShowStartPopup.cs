/*
 * A one-shot latch: after Complete is set, the first check returns true and clears it, so later
 * checks fail.
 */
using UnityEngine;

public class ConditionShowStartPopup : QuestCondition {
    [HideInInspector]
    public bool Complete = false;

    public override bool IsFulfilled()
    {
        if (Complete)
        {
            Complete = false;
            return true;
        }
        return false;
    }
}
