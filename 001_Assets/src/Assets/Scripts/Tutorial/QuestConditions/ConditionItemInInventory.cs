/*
 * Fulfilled when the inventory returns a slot of zero or above for itemTemplateId.
 */
using UnityEngine;


public class ConditionItemInInventory : QuestCondition {
    public int itemTemplateId;

    public override bool IsFulfilled() {
        int slot = Inventory.GetItemSlot(itemTemplateId);
        return (slot >= 0);
    }
}
