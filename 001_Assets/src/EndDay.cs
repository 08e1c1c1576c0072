/*
 * Clickable end-of-day object. Once NPCs are handled and ending days is enabled, it shows an
 * exclamation mark and a floating label, and a click sets DayEnded.
 */
using UnityEngine;

public class EndDay : ClickTarget
{
    public GameObject exclamationMark;
    public string locaID;

    /// <summary>
    /// Tracks whether the label is registered, so Names.Add and Names.Remove run once per change.
    /// </summary>
    bool nameActive;

    void Update()
    {
        if( DayCycle.isEnabled && Game.dayCycle.NPCsHandled )
        {
            if( !nameActive )
            {
                Names.Add( exclamationMark.transform, 3, locaID );
                nameActive = true;
            }
        }
        else if( !DayCycle.isEnabled || !Game.dayCycle.NPCsHandled )
        {
            if( nameActive )
            {
                Names.Remove( exclamationMark.transform );
                nameActive = false;
            }
        }

        // Unlike the label, the mark also requires being in game.
        bool visible = DayCycle.isEnabled && Game.isIngame && Game.dayCycle.NPCsHandled;
        if( visible != exclamationMark.activeSelf )
            exclamationMark.SetActive( visible );
    }
    
    public override bool OnClick( IClickable _clickable )
    {
        if( base.OnClick( _clickable ) )
        {
            Game.dayCycle.DayEnded = true;
        }
        return true;
    }
}
