/*
 * Ends the tutorial by marking the current day as ended, then logs a warning.
 */
using UnityEngine;

public class ActionEndTutorial : QuestAction {
    public override void Execute() {
        Game.dayCycle.DayEnded = true;
        Debug.LogWarning("tutorial completed!");
    }
}
