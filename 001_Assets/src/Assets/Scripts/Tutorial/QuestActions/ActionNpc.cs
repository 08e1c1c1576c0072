/*
 * Turns NPCs on, stores npcId as the special NPC in save data, then runs the day cycle update
 * straight away.
 */
using UnityEngine;

public class ActionNpc : QuestAction {
    public int npcId = 27;

    public override void Execute() {
        SaveData.currentData.npcsEnabled = true;
        SaveData.currentData.specialNpcId = npcId;
        Game.dayCycle.Update();
    }
}
