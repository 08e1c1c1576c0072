/*
 * Tutorial step that keeps running until the referenced ZoomToClickTargetTask reports the camera
 * at its target.
 */
using UnityEngine;

public class WaitForZoomToTargetTask : AbstractTask
{
	[SerializeField]
	private ZoomToClickTargetTask _task;

	protected override TaskResult OnUpdate()
	{
		if (this._task.HasCompleted)
		{
			return TaskResult.Success;
		}
		return TaskResult.Running;
	}
}
