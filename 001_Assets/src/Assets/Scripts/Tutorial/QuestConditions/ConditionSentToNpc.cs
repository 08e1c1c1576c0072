/*
 * Fulfilled once today's NPC match success count is above zero, but never while a popup is open.
 */
using UnityEngine;

public class ConditionSentToNpc : QuestCondition {
    public override bool IsFulfilled() {
        SaveData data = SaveData.currentData;
        if (UISystem.popup.IsPopupOpen()) return false;
        return data.dailyNpcMatchSuccess > 0;
    }
}
