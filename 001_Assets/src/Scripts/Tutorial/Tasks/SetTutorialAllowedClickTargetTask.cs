/*
 * Tutorial step that, on entry, limits the tutorial to one accepted click target or blocks all of
 * them. Reset clears both settings back to no target and no block.
 */
using UnityEngine;

public class SetTutorialAllowedClickTargetTask : ResettableTask
{
	[SerializeField]
	private IClickTarget _target;

	[SerializeField]
	private NWOTutorial _tutorial;

	[SerializeField]
	private bool _disallowAll;

	protected override void OnEnter()
	{
		base.OnEnter();
		this._tutorial.DisallowAllClickTargets = this._disallowAll;
		this._tutorial.AllowedClickTarget = this._target;
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}

	public override void Reset()
	{
		this._tutorial.AllowedClickTarget = null;
		this._tutorial.DisallowAllClickTargets = false;
	}
}
