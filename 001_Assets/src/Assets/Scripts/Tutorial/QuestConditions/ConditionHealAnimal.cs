/*
 * Fulfilled when the box holds an animal that was checked today; a missing box or an empty box
 * fails.
 */
using UnityEngine;

public class ConditionHealAnimal : QuestCondition {
    public AnimalBox box;
    public int prefabId;
    public InspectionBoard board;

    public override bool IsFulfilled() {
        if (box == null || box.animal == null) return false;
        return box.animal.props.checkedToday;
    }

    /// <summary>
    /// Forwards the click to the inspection board if one is set.
    /// </summary>
    public void OnUserClick(Clickable _clickable) {
        if(board != null) {
            board.OnClick(_clickable);
        }
    }
}
