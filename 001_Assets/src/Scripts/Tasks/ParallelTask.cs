/*
 * Task that enters, updates and leaves all its active child tasks together; the children are
 * collected once at initialization.
 */
using System.Collections.Generic;

// runs child tasks in parallel
public class ParallelTask : AbstractTask
{
	#region INITIALIZATION
    private List<AbstractTask> _items = new List<AbstractTask>();
	
	protected override void OnInitialize()
	{
		base.OnInitialize();
		GetChildTasks(_items);
	}

    protected override void OnEnter()
    {
        base.OnEnter();
        for (int i = 0, n = _items.Count; i < n; i++)
        {
            _items[i].EnterState();
        }
    }

    protected override void OnLeave()
    {
        base.OnLeave();
        for (int i = 0, n = _items.Count; i < n; i++)
        {
            _items[i].LeaveState();
        }
    }

    /// <summary>
    /// Every child is updated each frame, including children that already finished. The result is
    /// Running while any child returns Running; any other child result counts as done.
    /// </summary>
    protected override TaskResult OnUpdate()
    {
        TaskResult result = TaskResult.Success;
        for (int i = 0, n = _items.Count; i < n; i++)
        {
            TaskResult itemResult = _items[i].UpdateState();
            if (itemResult == TaskResult.Running)
            {
                result = TaskResult.Running;
            }
        }
        return result;
    }
	#endregion
}
