/*
 * Tutorial step that waits until the UI system's current state id is one of the listed states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaitForUIState : AbstractTask, ISkippableTask
{
	[SerializeField]
	private List<UIStateID> states = new List<UIStateID>();

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override TaskResult OnUpdate()
	{
		// An empty list succeeds at once, and a null current state keeps the step running.
		if (this.states.Count < 1 || (UISystem.currentState != null && this.states.Contains(UISystem.currentState.id)))
		{
			return TaskResult.Success;
		}
		return TaskResult.Running;
	}
}
