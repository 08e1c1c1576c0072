/*
 * Task that calls Reset on the referenced resettable task when entered, then succeeds on its first
 * update.
 */
using UnityEngine;

public class ResetResettableTask : AbstractTask {
    
    #region MEMBERS
    [SerializeField]
    private ResettableTask _task;
    #endregion
    
    #region CALLBACKS
    protected override void OnEnter()
    {
        base.OnEnter();
        _task.Reset();
    }

    protected override TaskResult OnUpdate()
    {
        return TaskResult.Success;
    }
    #endregion
}
