/*
 * Tutorial step that succeeds once the base class's elapsedStateTime reaches _duration, which is
 * copied on entry.
 */
using UnityEngine;

public class WaitForTimeTask : AbstractTask, ISkippableTask
{
	[SerializeField]
	private float _duration;

	private float _waitTime;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override void OnEnter()
	{
		base.OnEnter();
		this._waitTime = this._duration;
	}

	protected override TaskResult OnUpdate()
	{
		// With _duration 2, updates before 2 units of elapsedStateTime return Running, and the
		// first update at or after 2 returns Success.
		if (base.elapsedStateTime >= this._waitTime)
		{
			return TaskResult.Success;
		}
		return TaskResult.Running;
	}
}
