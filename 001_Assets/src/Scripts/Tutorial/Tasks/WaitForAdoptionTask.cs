/*
 * Tutorial step that keeps running while a popup is open or while dailyNpcMatchSuccess in the save
 * data is zero.
 */
using UnityEngine;

public class WaitForAdoptionTask : AbstractTask, ISkippableTask
{
	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override TaskResult OnUpdate()
	{
		SaveData saveData = SaveData.currentData;
		if (UISystem.popup.IsPopupOpen() || saveData.dailyNpcMatchSuccess == 0)
		{
			return TaskResult.Running;
		}
		return TaskResult.Success;
	}
}
