/*
 * Tutorial step that waits until the animal in _box has been brushed today (when strokeWithItem is
 * true) or stroked today (when it is false).
 */
using UnityEngine;

public class WaitForAnimalBrushedTask : AbstractTask, ISkippableTask
{
	public bool strokeWithItem;

	[SerializeField]
	private AnimalBox _box;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override TaskResult OnUpdate()
	{
		// An empty box ends the wait at once.
		return (this._box.animal == null || (this.strokeWithItem && this._box.animal.props.gotBrushedToday) || (!this.strokeWithItem && this._box.animal.props.gotStrokedToday)) ? TaskResult.Success : TaskResult.Running;
	}
}
