/*
 * Fills the day report popup's six texts each time it is shown. Three localized lines get their
 * %VALUE% placeholder replaced with a number from Game.dayCycle.report, the free/total slot pair
 * gets "free/total", and two lines pick one of two keys by a yes/no flag. Without a report, the
 * texts keep what they showed before.
 */
using UnityEngine;
using UnityEngine.UI;

// the day report popup: shows the report DayCycle.EndDay made of the day that ended
public class PopupDayReport : Popup
{
	public Text txtAnimals;
	public Text txtInventory;
	public Text txtDirt;
	public Text txtBoxes;
	public Text txtMatches;
	public Text txtFailures;

	public override void OnShow()
	{
		base.OnShow();

		DayReport report = Game.dayCycle.report;
		if (report == null)
			return;

		// Scaled by 100 and rounded: a result of 0.874 shows as 87.
		txtAnimals.text = Loca("DAYREPORT_ANIMALS").Replace("%VALUE%", Mathf.RoundToInt(report.totalAnimalResult * 100f).ToString());
		txtInventory.text = Loca("DAYREPORT_INVENTORY").Replace("%VALUE%", report.freeInventorySlots + "/" + report.totalInventorySlots);
		txtDirt.text = Loca(report.dirtBucketRemoved ? "DAYREPORT_DIRT_REMOVED" : "DAYREPORT_DIRT_LEFT");
		txtBoxes.text = Loca(report.boxesCleaned ? "DAYREPORT_BOXES_CLEAN" : "DAYREPORT_BOXES_DIRTY");
		txtMatches.text = Loca("DAYREPORT_MATCHES").Replace("%VALUE%", report.npcMatchedAnimals.ToString());
		txtFailures.text = Loca("DAYREPORT_FAILURES").Replace("%VALUE%", report.npcFailedAnimals.ToString());
	}

	static string Loca(string _id)
	{
		return LocalizationController.Instance.GetLocalizedValue(_id);
	}
}
