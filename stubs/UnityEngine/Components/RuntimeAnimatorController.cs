// Stand-in for UnityEngine.RuntimeAnimatorController: an animator controller asset made of states (name, length in
// seconds, StateMachineBehaviours) and transitions. The player builds one in code with the Add* methods below;
// the first state added is the default state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		internal class State
		{
			public string name;
			public float length;
			public StateMachineBehaviour[] behaviours;
		}

		internal enum Condition
		{
			Bool,
			Trigger,
			ExitTime
		}

		internal class Transition
		{
			public string from;
			public string to;
			public Condition condition;
			public string parameter;
			public bool value;
		}

		internal readonly List<State> states = new List<State>();
		// checked in the order added
		internal readonly List<Transition> transitions = new List<Transition>();

		public void AddState(string _name, float _length, params StateMachineBehaviour[] _behaviours)
		{
			states.Add(new State { name = _name, length = _length, behaviours = _behaviours });
		}

		// from _from to _to when the bool parameter _boolParam is _value
		public void AddTransition(string _from, string _to, string _boolParam, bool _value)
		{
			Add(_from, _to, Condition.Bool, _boolParam, _value);
		}

		// from _from to _to when _trigger is set (the transition consumes it)
		public void AddTriggerTransition(string _from, string _to, string _trigger)
		{
			Add(_from, _to, Condition.Trigger, _trigger, true);
		}

		// from _from to _to when _from has played to its end
		public void AddExitTransition(string _from, string _to)
		{
			Add(_from, _to, Condition.ExitTime, null, true);
		}

		void Add(string _from, string _to, Condition _condition, string _parameter, bool _value)
		{
			transitions.Add(new Transition { from = _from, to = _to, condition = _condition, parameter = _parameter, value = _value });
		}

		internal State FindState(string _name)
		{
			return states.Find(s => s.name == _name);
		}
	}
}
