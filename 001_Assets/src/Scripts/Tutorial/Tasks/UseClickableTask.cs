/*
 * Tutorial step that performs a click on _target by calling its target's OnClick on entry.
 */
using UnityEngine;

public class UseClickableTask : AbstractTask
{
	[SerializeField]
	private IClickable _target;

	protected override void OnEnter()
	{
		this._target.target.OnClick(this._target);
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
