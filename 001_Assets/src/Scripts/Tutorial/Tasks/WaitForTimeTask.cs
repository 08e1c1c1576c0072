using UnityEngine;

public class WaitForTimeTask : AbstractTask, ISkippableTask
{
	[SerializeField]
	private float _duration;

	private float _value;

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
		this._value = this._duration;
	}

	protected override TaskResult OnUpdate()
	{
		if (base.elapsedStateTime >= this._value)
		{
			return TaskResult.Success;
		}
		return TaskResult.Running;
	}
}
