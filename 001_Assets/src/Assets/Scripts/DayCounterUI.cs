/*
 * Shows the current day number in a text field and updates it from the day cycle's day event.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayCounterUI : UIGroup
{
    [SerializeField]
    private UnityEngine.UI.Text _txtDayNumber;

    public override void Init()
    {
        // Removing first keeps repeated Init calls from subscribing twice.
        Game.dayCycle.onDayUpdated -= SetDay;
        Game.dayCycle.onDayUpdated += SetDay;
        base.Init();
    }

    public void SetDay(int day)
    {
        _txtDayNumber.text = day.ToString();
    }
}
