/*
 * Tutorial step that hands _target to IngameUI as the tutorial highlight on entry and succeeds at
 * once.
 */
using UnityEngine;

public class SetTutorialHighlightTarget : AbstractTask
{
	[SerializeField]
	private GameObject _target;

	protected override void OnEnter()
	{
		base.OnEnter();
		IngameUI.SetTutorialTarget(this._target);
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
