/*
 * Tutorial step that keeps running until the referenced AwaitableTask reports HasCompleted.
 */
using UnityEngine;

public class WaitForAwaitableTaskTask : AbstractTask, ISkippableTask
{
	[SerializeField]
	private AwaitableTask _task;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override TaskResult OnUpdate()
	{
		if (this._task.HasCompleted)
		{
			return TaskResult.Success;
		}
		return TaskResult.Running;
	}
}
