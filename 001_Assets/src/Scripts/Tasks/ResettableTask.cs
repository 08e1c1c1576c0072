using UnityEngine;

// state of a task
public abstract class ResettableTask : AbstractTask
{
    #region FUNCTIONS
	/// <summary>
	/// Reverts what OnEnter changed, so another task can undo it later.
	/// </summary>
	public abstract void Reset();
    #endregion
}
