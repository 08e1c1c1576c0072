/*
 * Tutorial step that keeps running until the referenced ShowTutorialPopupTask reports its popup
 * dismissed.
 */
using UnityEngine;

public class WaitForPopupCloseTask : AbstractTask, ISkippableTask
{
	[SerializeField]
	private ShowTutorialPopupTask _showTutorialPopupTask;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override TaskResult OnUpdate()
	{
		if (this._showTutorialPopupTask.HasCompleted)
		{
			return TaskResult.Success;
		}
		return TaskResult.Running;
	}
}
