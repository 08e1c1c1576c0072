/*
 * Abstract task exposing completion state; ShouldBeSkipped is true by default.
 */
using UnityEngine;

public abstract class AwaitableTask : AbstractTask, ISkippableTask
{
	public abstract bool HasCompleted { get; }

    public virtual bool ShouldBeSkipped { get { return true; } }
}
