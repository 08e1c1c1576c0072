/*
 * Task that picks one active child at random on each enter and forwards enter, update and leave to
 * that child.
 */
using System.Collections.Generic;
using UnityEngine;

// runs random one task
public class RandomTask : AbstractTask
{
	#region INITIALIZATION
    private List<AbstractTask> _list = new List<AbstractTask>();
	private int _index;
	
	protected override void OnInitialize()
	{
		base.OnInitialize();
		GetChildTasks(_list);
	}

    protected override void OnEnter()
    {
        base.OnEnter();
		_index = Random.Range(0, _list.Count);
		// With no children, Random.Range(0, 0) returns 0, so this check fails and the task
		// succeeds immediately.
		if (_index < _list.Count)
		{
			_list[_index].EnterState();
		}
    }

    protected override void OnLeave()
    {
        base.OnLeave();
		if (_index < _list.Count)
		{
			_list[_index].LeaveState();
		}
    }

    protected override TaskResult OnUpdate()
    {
		if (_index < _list.Count) {
			return _list[_index].UpdateState();
		} else {
			return TaskResult.Success;
		}
    }
	#endregion
}
