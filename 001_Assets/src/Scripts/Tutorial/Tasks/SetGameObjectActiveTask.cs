/*
 * Tutorial step that sets _target active or inactive to match _active on entry, then succeeds on
 * its first update.
 */
using UnityEngine;

public class SetGameObjectActiveTask : AbstractTask
{
	[SerializeField]
	private bool _active;

	[SerializeField]
	private GameObject _target;

	protected override void OnEnter()
	{
		base.OnEnter();
		if (this._target.activeSelf != this._active)
		{
			this._target.SetActive(this._active);
		}
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
