/*
 * Tutorial step that waits for _clickable to be clicked, listening to its onClick only between
 * entry and leave.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitForButtonClick : AbstractTask, ISkippableTask
{
	[SerializeField]
	private Button _clickable;

	private bool completed;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	private void OnClickableClick()
	{
		this.completed = true;
	}

	protected override void OnEnter()
	{
		base.OnEnter();
		// Reset on each entry, so a click from an earlier run does not count.
		this.completed = false;
		this._clickable.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClickableClick));
	}

	protected override void OnLeave()
	{
		base.OnLeave();
		// A new delegate for the same instance method compares equal, so this removes the listener
		// added in OnEnter.
		this._clickable.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnClickableClick));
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
