/*
 * OnQuestStart resets the count and subscribes to the static item-drop event. The condition holds
 * once numItems drops have landed on Zone.
 */
using UnityEngine;

public class ConditionDropItem : QuestCondition {
    public Item Item;
    public DropZone Zone;
    public int numItems = 1;
    int droppedItems = 0;

    public override bool IsFulfilled() {
        return droppedItems >= numItems;
    }

    public override void OnQuestStart() {
        droppedItems = 0;
        Item.OnItemDrop += OnItemDrop;
    }

    public void OnItemDrop(DropZone zone, Item item, bool allowed) {
        if (zone == Zone) {
            // This counts every drop on Zone, whatever the item or the allowed flag.
            droppedItems++;
        }
    }
}
