/*
 * Moves this object toward a TargetObject and steps an AnimationQueue through approach, idle-in,
 * idle-loop, idle-out and waiting states. Assigning target requests Approaching. Update applies
 * any pending state, then loops the approach animation and moves the object while approaching.
 * Except when leaving Approaching, which skips the running animation, a requested state takes
 * effect only once the queue reports its animation complete. An empty animation id for a phase
 * makes ApplyState pass that phase at once by calling itself.
 */
using UnityEngine;

[RequireComponent (typeof (AnimationQueue))]
public class TargetFollower : MonoBehaviour {
	
	public bool DEBUG = false;
	public bool moveOnPlane = false;
	
	[SerializeField]
	TargetObject m_target = null;
	
	public TargetObject lastTarget
	{
		get
		{
			return m_lastTarget;
		}
	}
	
	TargetObject m_lastTarget = null;
	
	public TargetObject target
	{
		get
		{
			return m_target;
		}
		set
		{
			// Any non-null value, even the current target, moves the old target into lastTarget
			// and restarts the approach request.
			if(value != null)
			{
				m_lastTarget = m_target;
				m_target = value;
				
				if(DEBUG)	
					Debug.Log("setting target: " + m_target);
				
				RequestStateChange(FollowerState.Approaching);
			}
			else
			{
				
				if(DEBUG)	
					Debug.Log("setting target to NULL");
				
				// Null clears both states but leaves the stored target and the animation queue
				// untouched.
				Reset();
			}
		}
	}
	
	[HideInInspector]
	AnimationQueue anim = null;
	
	FollowerState state = FollowerState.WaitingForTarget;
	FollowerState nextState = FollowerState.WaitingForTarget;
	
	public void Start()
	{
		// Only faces a target assigned in the inspector; with none the object keeps its rotation.
		if(target != null) transform.LookAt(target.gameObject.transform, Vector3.up);		
		
		anim = GetComponent<AnimationQueue>();
	}
	
	public void Update()
	{
		if(state != nextState)
		{
			ApplyState();
		}
		
		if(state == FollowerState.Approaching)
		{
			// check if done approaching
			if(anim.IsAnimationComplete())
			{
				anim.ClearQueue();
				anim.StopAnimation();
				anim.QueueAnimationSet(target.animQueueSetIdApproach);
			}
		}
		
		if(state == FollowerState.Approaching)
		{
			FollowTarget();
		}
		
		// While idling at a target with useRotation, the target's Euler angles are reapplied each
		// frame.
		if(state == FollowerState.IdleIn || state == FollowerState.IdleLoop)
		{
			if(target != null && target.useRotation)
			{
				if(DEBUG)	
					Debug.Log(transform.eulerAngles + "->" + target.rotation);
				
				transform.eulerAngles = target.rotation;
			}
		}
	}
	
	public void Reset()
	{
		state = FollowerState.WaitingForTarget;
		nextState = FollowerState.WaitingForTarget;
	}
	
	void RequestStateChange(FollowerState _newState)
	{
		nextState = _newState;
	}
	
	/// <summary>
	/// Worked path with all ids set: Approaching queues the approach set, FollowTarget later
	/// requests IdleIn, and the in, loop and out sets follow in turn, each waiting for the previous
	/// animation to finish, ending in WaitingForTarget. If already at the target when Approaching
	/// is applied, the method jumps to IdleIn and recurses straight into IdleLoop.
	/// </summary>
	void ApplyState()
	{
		bool skipped = false;
		if(nextState != state)
		{
			if(state == FollowerState.Approaching)
			{			
				anim.SkipAnimation();
				skipped = true;
			}
		}
		
		if(nextState == FollowerState.Approaching)
		{
			if(IsAtTarget())
			{
				state = FollowerState.IdleIn;
				nextState = FollowerState.IdleLoop;
				ApplyState();
				return;
			}
		}
		
		bool ready = anim.IsAnimationComplete();
		
		if(!ready && !skipped)
		{
			return;
		}
		
		if(DEBUG) Debug.Log("applying follower state: " + state + " -> " + nextState);
		
		FollowerState newState = nextState;
		
		switch(newState)
		{
			case FollowerState.Approaching:
				anim.QueueAnimationSet(target.animQueueSetIdApproach);
				break;
			
			case FollowerState.IdleIn:
				// IdleIn is accepted only from Approaching; otherwise the request stays pending
				// and is retried on each Update.
				if(state != FollowerState.Approaching)
					return;
			
			
				if(target.animQueueSetIdIn == string.Empty)
				{
					state = FollowerState.IdleIn;
					nextState = FollowerState.IdleLoop;
					ApplyState();
					return;
				}

				anim.QueueAnimationSet(target.animQueueSetIdIn);
				nextState = FollowerState.IdleLoop;
			
				break;
				
			case FollowerState.IdleLoop:
				if(state != FollowerState.IdleIn)
				{
					Debug.LogWarning("can only go to idle-loop from idle-in");
					return;
				}
				
				// An empty loop id ends the idle sequence in WaitingForTarget, skipping the out
				// phase.
				if(target.animQueueSetIdLoop == string.Empty)
				{
					nextState = FollowerState.WaitingForTarget;
					ApplyState();
					return;
				}
				
				anim.QueueAnimationSet(target.animQueueSetIdLoop);
				nextState = FollowerState.IdleOut;					
				break;
				
			case FollowerState.IdleOut:
				if(state != FollowerState.IdleLoop)
				{
					Debug.LogWarning("not in loop state (cannot enter idle-out state)");
					return;
				}
				
				if(target.animQueueSetIdOut == string.Empty)
				{
					nextState = FollowerState.WaitingForTarget;
					ApplyState();
					return;
				}
				
				anim.QueueAnimationSet(target.animQueueSetIdOut);
				nextState = FollowerState.WaitingForTarget;
				break;
			case FollowerState.WaitingForTarget:
				break;
		}
		
		state = newState;
	}
	
	void FollowTarget()
	{
		if(target == null || target.gameObject.activeInHierarchy == false)
		{
			Debug.LogWarning("no target to follow");
			
			return;
		}
		
		if(IsAtTarget())
		{
			RequestStateChange(FollowerState.IdleIn);
			return;
		}
		
		transform.LookAt(target.gameObject.transform);
		
		// Keeps only the yaw, so the follower turns to face the target without tilting.
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.x = 0;
		eulerAngles.z = 0;
		transform.eulerAngles = eulerAngles;
		
		Vector3 pos = target.gameObject.transform.position;
		
		if(moveOnPlane)
			pos.y = transform.position.y;
		
		// Step length is moveSpeed × timeScale × deltaTime × 30; for example, moveSpeed 0.1 at
		// timeScale 1 moves 0.1 units per frame at 30 fps, or 3 units per second at any frame
		// rate.
		Vector3 movePos = Vector3.MoveTowards(transform.position,
			pos, target.moveSpeed * Time.timeScale * Time.deltaTime * 30.0f);
		
		SetPos(movePos);
	}
	
	void SetPos(Vector3 pos)
	{
		if(moveOnPlane)
			pos.y = transform.position.y;
	
		transform.position = pos;		
	}
	
	/// <summary>
	/// Faces the target via FollowTarget, snaps onto its position and asks for IdleIn, which takes
	/// effect only from Approaching.
	/// </summary>
	public void TeleportNow()
	{
		FollowTarget();
		SetPos(target.gameObject.transform.position);
		RequestStateChange(FollowerState.IdleIn);
	}
	
	/// <summary>
	/// True only when both the current and the pending state are WaitingForTarget, so a pending
	/// transition still counts as busy.
	/// </summary>
	public bool NeedsNewTarget()
	{
		return state == FollowerState.WaitingForTarget && state == nextState;
	}
	
	/// <summary>
	/// With moveOnPlane the height difference is ignored; target is read without a null check.
	/// </summary>
	public bool IsAtTarget()
	{
		Vector3 pos = target.gameObject.transform.position;
		
		if(moveOnPlane)
			pos.y = transform.position.y;
		
		float dist = Vector3.Distance(pos, transform.position);
		
		if(DEBUG)
		{
			Debug.Log(dist);			
		}
		
		return dist <= target.stopDistance;
	}
	
	/// <summary>
	/// Queues the in set if it has an id, then the loop set loopCount times; a loopCount of 0 or
	/// less queues no loop.
	/// </summary>
	void QueueLoopAni()
	{
		if(!string.IsNullOrEmpty(target.animQueueSetIdIn))
		{
			anim.QueueAnimationSet(target.animQueueSetIdIn);
		}
		
		for(int i = 0; i < target.loopCount; i++)
		{
			anim.QueueAnimationSet(target.animQueueSetIdLoop);
		}
	}
}
