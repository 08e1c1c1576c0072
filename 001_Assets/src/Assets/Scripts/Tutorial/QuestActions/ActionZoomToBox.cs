/*
 * When executed, passes the configured box to the camera control's clickable handler.
 */
using UnityEngine;

public class ActionZoomToBox : QuestAction {
    public Clickable box;

    public override void Execute() {
        CamControl.OnClickable(box);
    }
}
