/*
 * Base for a tree of tasks driven by a caller. EnterState resets the timers and calls OnEnter.
 * UpdateState runs OnUpdate, then adds the frame's scaled and unscaled time. LeaveState calls
 * OnLeave. Subclasses supply OnUpdate's TaskResult and can collect their direct child tasks with
 * GetChildTasks, typically from OnInitialize, which Awake calls.
 */
using System.Collections.Generic;
using UnityEngine;

// state of a task
public abstract class AbstractTask : MonoBehaviour
{
	#region Public Properties
	public float elapsedStateTime
	{
		get { return _elapsedStateTime; }
	}
	
	public float elapsedStateUnscaledTime
	{
		get { return _elapsedStateUnscaledTime; }
	}
	
	public float enterStateTime
	{
		get { return _enterStateTime; }
	}
	
	public float enterStateUnscaledTime
	{
		get { return _enterStateUnscaledTime; }
	}
	
	public TaskResult lastResult
	{
		get { return _lastResult; }
	}
	
	public bool IsInState {
        get {return _isInState; }
    }
	#endregion
	
	#region UnityCallBack
	protected void Awake()
	{
		OnInitialize();
	}
	
	protected void Start() {
		// non-public callback
	}
	#endregion
	
	#region Public Functions
	public void EnterState()
	{
		_isInState = true;
		 _elapsedStateTime = 0;
		_enterStateTime = Time.time;
		_elapsedStateUnscaledTime = 0;
		_enterStateUnscaledTime = Time.unscaledTime;
		OnEnter();
	}
	
	public void LeaveState()
	{
		OnLeave();
		_isInState = false;
	}
	public TaskResult UpdateState()
	{
		// OnUpdate sees the elapsed time from before this frame, so the first update after
		// entering reads zero.
		_lastResult = OnUpdate();
		_elapsedStateTime += Time.deltaTime;
		_elapsedStateUnscaledTime += Time.unscaledDeltaTime;
		return _lastResult;
	}
	
	protected void GetChildTasks(List<AbstractTask> list)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			var child = this.transform.GetChild(i);
			// Skips inactive child objects and disabled task components; only direct children are
			// checked, with one task component each.
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			var item = child.GetComponent<AbstractTask>();
			if (item != null && item.enabled)
			{
				list.Add(item);
			}
		}
	}
    #endregion
	
	#region VirtualFunction
	protected virtual void OnInitialize()
	{
	}
	
	protected virtual void OnEnter()
	{
	}
	
	protected virtual void OnLeave()
	{
	}
	
	protected abstract TaskResult OnUpdate();
	#endregion
	
    #region MEMBERS
	private float _elapsedStateTime;

	private float _enterStateTime;

	private float _elapsedStateUnscaledTime;

	private float _enterStateUnscaledTime;

	private TaskResult _lastResult;

    private bool _isInState;
    #endregion
}
