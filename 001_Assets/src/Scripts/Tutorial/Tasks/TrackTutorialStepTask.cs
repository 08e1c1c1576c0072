/*
 * Tutorial step that reports _step to analytics on entry and succeeds immediately.
 */
using UnityEngine;

public class TrackTutorialStepTask : AbstractTask
{
	[SerializeField]
	private int _step;

	protected override void OnEnter()
	{
		base.OnEnter();
		AnalyticsHelper.TrackTutorialStep(this._step);
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
