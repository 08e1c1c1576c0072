/*
 * Tutorial step that waits until the animal in box has been checked today, or succeeds at once if
 * the box is empty.
 */
using UnityEngine;

public class WaitForAnimalHealedTask : AbstractTask, ISkippableTask
{
	public AnimalBox box;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override TaskResult OnUpdate()
	{
		return (this.box.animal == null || this.box.animal.props.checkedToday) ? TaskResult.Success : TaskResult.Running;
	}
}
