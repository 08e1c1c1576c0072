/*
 * Tutorial step that subscribes to SceneInput.onTap between entry and leave, and succeeds once a
 * tap lands on _clickable.
 */
using UnityEngine;

public class WaitForTapOnObject : AbstractTask, ISkippableTask
{
	[SerializeField]
	private GameObject _clickable;

	private bool completed;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	private void OnClickableClick(GameObject obj)
	{
		// Taps on any other object are ignored and leave the step running.
		if (obj == this._clickable)
		{
			this.completed = true;
		}
	}

	protected override void OnEnter()
	{
		base.OnEnter();
		this.completed = false;
		SceneInput.onTap += this.OnClickableClick;
	}

	protected override void OnLeave()
	{
		base.OnLeave();
		SceneInput.onTap -= this.OnClickableClick;
	}

	protected override TaskResult OnUpdate()
	{
		if (this.completed)
		{
			return TaskResult.Success;
		}
		return TaskResult.Running;
	}
}
