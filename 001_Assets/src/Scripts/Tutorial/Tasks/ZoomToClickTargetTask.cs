/*
 * Awaitable tutorial step that starts a camera move to _target on entry. It counts as completed
 * whenever CamControl reports the camera at its target.
 */
using UnityEngine;

public class ZoomToClickTargetTask : AwaitableTask
{
	[SerializeField]
	private bool _shouldBeSkipped;

	[SerializeField]
	private IClickable _target;

	public override bool ShouldBeSkipped
	{
		get
		{
			return this._shouldBeSkipped;
		}
	}

	public override bool HasCompleted
	{
		get
		{
			return CamControl.IsAtTarget();
		}
	}

	protected override void OnEnter()
	{
		CamControl.OnClickable(this._target);
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
