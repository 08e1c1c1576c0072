/*
 * Task that runs its active child tasks one after another; children are collected once at
 * initialization, and leaving resets the sequence to the first child.
 */
using System.Collections.Generic;
using UnityEngine;

// runs child tasks sequentially
public class SequenceTask : AbstractTask
{
	#region INITIALIZATION
	protected List<AbstractTask> _items = new List<AbstractTask>();
	protected int _index;
	
	protected override void OnInitialize()
	{
		base.OnInitialize();
		_index = 0;
		GetChildTasks(_items);
	}

    protected override void OnEnter()
    {
        base.OnEnter();
		if (_index < _items.Count)
		{
        	_items[_index].EnterState();
		}
    }

    protected override void OnLeave()
    {
        base.OnLeave();
		if (_index < _items.Count)
		{
        	_items[_index].LeaveState();
		}
		_index = 0;
    }

    protected override TaskResult OnUpdate()
    {
        if (_items.Count == 0) {
			return TaskResult.Success;
		}
		if (_index >= _items.Count)
		{
			return TaskResult.Success;
		}
		AbstractTask item = _items[_index];
		TaskResult result = item.UpdateState();
		// On a child's Success, that child is left and the next one is entered in the same frame,
		// to be updated next frame. This frame still reports Running, so Success comes one update
		// after the last child finishes.
		if (result == TaskResult.Success)
		{
			item.LeaveState();
			_index++;
			if (_index < _items.Count)
			{
				_items[_index].EnterState();
			}
		}
		return TaskResult.Running;
    }
	#endregion
}
