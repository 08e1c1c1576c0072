/*
 * Drives the AbstractState components found under this object from an external ManagedUpdate call,
 * after Initialize has gathered them. Each update runs the active state and uses its result to
 * pick the Running, Success or Failure transition list, entering the first listed state that
 * accepts entry. When no transition fires, permanent states are tried as interrupts. Leaving a
 * state records it as previousState, and the default state is entered whenever no state is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Renvefen.Framework
{
    public sealed class StateMachine : MonoBehaviour, IVerify
	{
		public enum UpdateResult
		{
			/// <summary>
			/// None selects no transition list, so only the permanent states are considered after
			/// such an update.
			/// </summary>
			None,
			Running,
			Success,
			Failure,
		}
		
		public abstract class AbstractState : MonoBehaviour, IVerify, IRuntimeInspector
		{
			private float m_ElapsedStateTime;
			private float m_EnterStateTime;
			private float m_LeaveStateTime;
			
			private float m_ElapsedStateUnscaledTime;
			private float m_EnterStateUnscaledTime;

			/// <summary>
			/// Each array is tried in order, and the first state whose CanEnterState returns true
			/// wins.
			/// </summary>
			[SerializeField] private Transition[] _runningTransitions = new Transition[0];
			[SerializeField] private Transition[] _successTransitions = new Transition[0];
			[SerializeField] private Transition[] _failureTransitions = new Transition[0];

			public Transition[] runningTransitions
			{
				get
				{
					return _runningTransitions;
				}
			}

			public Transition[] successTransitions
			{
				get
				{
					return _successTransitions;
				}
			}

			public Transition[] failureTransitions
			{
				get
				{
					return _failureTransitions;
				}
			}

			public float elapsedStateTime
			{
				get
				{
					return m_ElapsedStateTime;
				}
			}
			
			public float elapsedStateUnscaledTime
			{
				get
				{
					return m_ElapsedStateUnscaledTime;
				}
			}

			public float enterStateTime
			{
				get
				{
					return m_EnterStateTime;
				}
			}
			
			public float enterStateUnscaledTime
			{
				get
				{
					return m_EnterStateUnscaledTime;
				}
			}

			public float leaveStateTime
			{
				get
				{
					return m_LeaveStateTime;
				}
			}

			public void Initialize()
			{
				OnInitialize();
			}
			
			public void EnterState()
			{
				m_ElapsedStateTime = 0.0f;
				m_EnterStateTime = Time.time;
				m_ElapsedStateUnscaledTime = 0.0f;
				m_EnterStateUnscaledTime = Time.unscaledTime;
				
				OnEnterState();
			}

			public bool CanEnterState()
			{
				// Disabled or inactive states are refused before the subclass is asked.
				if (!isActiveAndEnabled)
				{
					return false;
				}
				
				return OnCanEnterState();
			}
			
			public void LeaveState()
			{
				// Only scaled time is recorded on leaving; no unscaled leave time is kept.
				m_LeaveStateTime = Time.time;
				OnLeaveState();
			}
			
			public UpdateResult UpdateState()
			{				
				// Elapsed time is added after OnUpdateState, so the first update after entering
				// sees elapsedStateTime as zero.
				UpdateResult result = OnUpdateState();

				m_ElapsedStateTime += Time.deltaTime;
				m_ElapsedStateUnscaledTime += Time.unscaledDeltaTime;
				
				return result;
			}
			
			public void Verify(VerifyArgs args)
			{
			}
			
			protected abstract bool OnCanEnterState();
			protected abstract UpdateResult OnUpdateState();
			
			/// <summary>
			/// Unity messages are declared virtual here so subclasses override them rather than
			/// hide them.
			/// </summary>
			protected virtual void Awake()
			{
			}
			
			protected virtual void Start()
			{
			}
			
			protected virtual void OnEnable()
			{
			}
			
			protected virtual void OnDisable()
			{
			}
			
			protected virtual void OnDestroy()
			{
			}
			
			protected virtual void OnInitialize()
			{
			}
			
			protected virtual void OnEnterState()
			{
			}
			
			protected virtual void OnLeaveState()
			{
			}
			
			protected virtual void OnVerify(VerifyArgs args)
			{
			}

            public virtual void OnRuntimeInspectorGUI(RuntimeInspectorArgs args)
            {
            }
        }

		[Serializable]
		public class Transition
		{
			public string name;
			public AbstractState state;
		}
		
		[FormerlySerializedAs("_defaultState")]
		[SerializeField] private AbstractState m_DefaultState;
		
		private AbstractState m_ActiveState;
		
		public AbstractState activeState
		{
			get
			{
				return m_ActiveState;
			}
		}

		public AbstractState previousState
		{
			get;
			private set;
		}

		[SerializeField] private AbstractState[] m_PermanentStates = new AbstractState[0];

		public int stateCount
		{
			get
			{
				return m_States.Count;
			}
		}
		
		private List<AbstractState> m_States = new List<AbstractState>();

		public AbstractState GetState(int index)
		{
			return m_States[index];
		}
		
		/// <summary>
		/// Leaves the active state without asking the target's CanEnterState; passing null leaves
		/// no active state, so the next ManagedUpdate enters the default state.
		/// </summary>
		public void SwitchState(AbstractState state)
		{
			LeaveState(m_ActiveState);
			EnterState(state);
		}

		public void Initialize()
		{
			// Includes inactive children; states are appended to m_States, so each call adds them
			// again.
			m_States.AddRange(GetComponentsInChildren<AbstractState>(true));
			foreach(var state in m_States)
			{
				state.Initialize();
			}
		}
		
		public void ManagedUpdate()
		{
			if (m_ActiveState == null)
			{
				// Should not happen => the state machine is not started
				EnterState(m_DefaultState);
			}
			
			UpdateResult result = m_ActiveState.UpdateState();
			
			switch(result)
			{
				case UpdateResult.Running:
					if (HandleTransition(m_ActiveState.runningTransitions))
					{
						return;
					}
					break;
				case UpdateResult.Success:
					if (HandleTransition(m_ActiveState.successTransitions))
					{
						return;
					}
					break;
				case UpdateResult.Failure:
					if (HandleTransition(m_ActiveState.failureTransitions))
					{
						return;
					}
					break;
			}

			// Only switch to permanent states, if the current state is not one of the permanent states
			for (int index = 0, max = m_PermanentStates.Length; index < max; index++)
			{
				// Each permanent state other than the active one is tried in array order, so
				// earlier entries take priority, even while another permanent state is active.
				if (m_PermanentStates[index] == m_ActiveState)
				{
					continue;
				}
						
				if (m_PermanentStates[index].CanEnterState())
				{
					LeaveState(m_ActiveState);
					EnterState(m_PermanentStates[index]);
					break;
				}
			}
		}
		
		private bool HandleTransition(Transition[] transitions)
		{
			for(int index = 0, max = transitions.Length; index < max; index++)
			{
				var transition = transitions[index];
                
				// Transitions whose state refuses entry are skipped; the first accepted one leaves
				// the active state, enters the new one and ends the update.
				if (!transition.state.CanEnterState())
				{
					continue;
				}

				LeaveState(m_ActiveState);
				EnterState(transition.state);
				return true;
			}
			
			return false;
		}
		
		private void EnterState(AbstractState state)
		{
			// The active state is set before its EnterState runs, so activeState already returns
			// it inside OnEnterState.
			m_ActiveState = state;
			if(m_ActiveState != null)
			{
				m_ActiveState.EnterState();
			}
		}

		private void LeaveState(AbstractState state)
		{
			// previousState is set from the argument even when no state is active.
			previousState = state;
			
			if(m_ActiveState == null)
			{
				return;
			}
			
			m_ActiveState.LeaveState();
			m_ActiveState = null;
		}

		public void Verify(VerifyArgs args)
		{
		}
	}
}
