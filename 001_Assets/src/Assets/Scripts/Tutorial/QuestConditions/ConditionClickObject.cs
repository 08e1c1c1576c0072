/*
 * A one-shot latch: after Fulfill, the first check returns true and clears the flag, so later
 * checks fail until Fulfill is called again.
 */
using UnityEngine;

public class ConditionClickObject : QuestCondition {
    bool clicked = false;

    public override bool IsFulfilled() {
        if (clicked) {
            clicked = false;
            return true;
        }
        return false;
    }

    public void Fulfill() {
        clicked = true;
    }
}
