/*
 * Tutorial step that calls Finish on the tutorial when entered and succeeds on its first update.
 */
using UnityEngine;

public class SetTutorialInactiveTask : AbstractTask
{
	[SerializeField]
	private NWOTutorial _tutorial;

	protected override void OnEnter()
	{
		base.OnEnter();
		this._tutorial.Finish();
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
