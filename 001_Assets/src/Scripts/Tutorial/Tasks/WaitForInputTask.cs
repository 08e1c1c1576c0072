/*
 * Tutorial step that never finishes on its own, because its update always reports Running.
 */
using UnityEngine;

public class WaitForInputTask : AbstractTask
{
	protected override TaskResult OnUpdate()
	{
		return TaskResult.Running;
	}
}
