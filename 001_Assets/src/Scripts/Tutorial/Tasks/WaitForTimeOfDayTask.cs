/*
 * Tutorial step marked obsolete that reports success on its first update, so it ends as soon as it
 * is updated.
 */
using System;
using UnityEngine;

[Obsolete]
public class WaitForTimeOfDayTask : AbstractTask, ISkippableTask
{
	[SerializeField]
	private float _timeInHours;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
