// Stand-in for UnityEngine.Animator: runs its RuntimeAnimatorController's state machine on one layer. Each frame it
// advances the current state's time, takes the first transition that holds (instantly: IsInTransition is true
// until the next frame's step) and calls the states' StateMachineBehaviours. Rebind and re-enabling reset it.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType
	{
	}

	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(string _name, float _length, float _time)
		{
			shortNameHash = Animator.StringToHash(_name);
			length = _length;
			normalizedTime = _length > 0f ? _time / _length : 1f;
		}

		public int shortNameHash { get; }
		public float length { get; }
		// played loops: 1 at the state's end
		public float normalizedTime { get; }
	}

	public class Animator : Behaviour, IEngineTick
	{
		RuntimeAnimatorController m_Controller;
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		readonly List<string> m_Triggers = new List<string>();
		// null until the default state is entered on the first step
		RuntimeAnimatorController.State m_State;
		float m_Time;
		bool m_InTransition;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set
			{
				m_Controller = value;
				m_State = null;
			}
		}

		public static int StringToHash(string _name)
		{
			// FNV-1a
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char c in _name)
				{
					hash = (hash ^ c) * 16777619;
				}
				return hash;
			}
		}

		public void SetBool(string _name, bool _value)
		{
			m_Bools[_name] = _value;
		}

		public bool GetBool(string _name)
		{
			bool value;
			m_Bools.TryGetValue(_name, out value);
			return value;
		}

		public void SetTrigger(string _name)
		{
			if (!m_Triggers.Contains(_name))
			{
				m_Triggers.Add(_name);
			}
		}

		/// <summary>
		/// The layer index is ignored: this stub has a single layer, while Unity returns the state
		/// of the layer asked for.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _layerIndex)
		{
			if (m_State != null)
			{
				return new AnimatorStateInfo(m_State.name, m_State.length, m_Time);
			}
			if (m_Controller != null && m_Controller.states.Count > 0)
			{
				return new AnimatorStateInfo(m_Controller.states[0].name, m_Controller.states[0].length, 0f);
			}
			return default(AnimatorStateInfo);
		}

		public bool IsInTransition(int _layerIndex)
		{
			return m_InTransition;
		}

		// back to the default state, parameters cleared
		public void Rebind()
		{
			m_Bools.Clear();
			m_Triggers.Clear();
			m_State = null;
			m_Time = 0f;
			m_InTransition = false;
		}

		// as Unity: an animator (re-)enabled starts over
		void OnEnable()
		{
			Rebind();
		}

		void IEngineTick.EngineTick(float _deltaTime)
		{
			m_InTransition = false;
			if (m_Controller == null || m_Controller.states.Count == 0)
			{
				return;
			}
			if (m_State == null)
			{
				m_State = m_Controller.states[0];
				m_Time = 0f;
				Call(m_State, true);
				return;
			}
			m_Time += _deltaTime;
			RuntimeAnimatorController.State next = FindNextState();
			if (next == null)
			{
				Call(m_State, false);
				return;
			}
			RuntimeAnimatorController.State last = m_State;
			AnimatorStateInfo lastInfo = new AnimatorStateInfo(last.name, last.length, m_Time);
			m_State = next;
			m_Time = 0f;
			// The switch is instant, so IsInTransition is true for just one frame; Unity blends
			// over the transition's duration instead.
			m_InTransition = true;
			foreach (StateMachineBehaviour behaviour in last.behaviours)
			{
				behaviour.OnStateExit(this, lastInfo, 0);
			}
			Call(next, true);
		}

		RuntimeAnimatorController.State FindNextState()
		{
			foreach (RuntimeAnimatorController.Transition transition in m_Controller.transitions)
			{
				if (transition.from == m_State.name && Holds(transition))
				{
					return m_Controller.FindState(transition.to);
				}
			}
			return null;
		}

		bool Holds(RuntimeAnimatorController.Transition _transition)
		{
			switch (_transition.condition)
			{
				case RuntimeAnimatorController.Condition.Bool:
					return GetBool(_transition.parameter) == _transition.value;
				case RuntimeAnimatorController.Condition.Trigger:
					return m_Triggers.Remove(_transition.parameter);
				default:
					// Only bool, trigger and exit-time conditions exist here; Unity also tests
					// float and int parameters.
					return m_State.length <= 0f || m_Time >= m_State.length;
			}
		}

		void Call(RuntimeAnimatorController.State _state, bool _enter)
		{
			AnimatorStateInfo info = new AnimatorStateInfo(_state.name, _state.length, m_Time);
			foreach (StateMachineBehaviour behaviour in _state.behaviours)
			{
				if (_enter)
				{
					behaviour.OnStateEnter(this, info, 0);
				}
				else
				{
					behaviour.OnStateUpdate(this, info, 0);
				}
			}
		}
	}
}
