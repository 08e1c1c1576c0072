/*
 * Checks StateMachine by driving its updates by hand. ScriptedState children of the machine's
 * object record each callback in a shared log and return whatever result a test sets. Transition
 * arrays are written into their fields by name, so activeState and the log show which states were
 * entered, left or skipped. StateHandler is checked on its own, with enter, leave and update
 * callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using Renvefen.Framework;
using UnityEngine;
using Xunit;
using Result = Renvefen.Framework.StateMachine.UpdateResult;

namespace Tests.Framework
{
	public class StateMachineTests : FrameworkTest
	{
		// a state that reports what happens to it and returns what the test says
		public sealed class ScriptedState : StateMachine.AbstractState
		{
			internal static readonly List<string> s_Log = new List<string>();
			public Result result = Result.Running;
			public bool canEnter = true;

			protected override bool OnCanEnterState() { return canEnter; }
			protected override Result OnUpdateState() { s_Log.Add("update " + name); return result; }
			protected override void OnInitialize() { s_Log.Add("init " + name); }
			protected override void OnEnterState() { s_Log.Add("enter " + name); }
			protected override void OnLeaveState() { s_Log.Add("leave " + name); }
		}

		readonly StateMachine m_Machine;

		public StateMachineTests()
		{
			// The log is static and shared by every ScriptedState, so it is emptied before each
			// test.
			ScriptedState.s_Log.Clear();
			m_Machine = Obj("Brain", null, typeof(StateMachine)).GetComponent<StateMachine>();
		}

		ScriptedState State(string _name, string _transitions = null, params StateMachine.AbstractState[] _to)
		{
			ScriptedState state = Obj(_name, m_Machine.gameObject, typeof(ScriptedState)).GetComponent<ScriptedState>();
			if (_transitions != null)
				Set(state, _transitions, _to.Select(s => new StateMachine.Transition { name = s.name, state = s }).ToArray());
			return state;
		}

		[Fact]
		public void OwnerDrivenMachineStartsInItsDefaultStateAndFollowsItsTransitions()
		{
			ScriptedState b = State("B");
			ScriptedState a = State("A", "_successTransitions", b);
			a.result = Result.Success;
			Set(m_Machine, "m_DefaultState", a);
			m_Machine.Initialize();
			m_Machine.ManagedUpdate();
			m_Machine.ManagedUpdate();
			Assert.Same(b, m_Machine.activeState);
			Assert.Same(a, m_Machine.previousState);
			m_Machine.SwitchState(a);
			Assert.Same(a, m_Machine.activeState);
			// Initialize logs both inits. The first ManagedUpdate enters A, updates it, gets
			// Success and moves to B. The second only updates B. SwitchState then leaves B and
			// enters A at once, without waiting for an update.
			Assert.Equal("init B,init A,enter A,update A,leave A,enter B,update B,leave B,enter A", string.Join(",", ScriptedState.s_Log));
		}

		[Theory]
		[InlineData(Result.Running, "R")]
		[InlineData(Result.Success, "S")]
		[InlineData(Result.Failure, "F")]
		[InlineData(Result.None, "A")]
		public void UpdateResultPicksItsOwnTransitions(Result _result, string _next)
		{
			ScriptedState a = State("A", "_runningTransitions", State("R"));
			Set(a, "_successTransitions", new[] { new StateMachine.Transition { state = State("S") } });
			Set(a, "_failureTransitions", new[] { new StateMachine.Transition { state = State("F") } });
			a.result = _result;
			Set(m_Machine, "m_DefaultState", a);
			// There is no Initialize call here: one ManagedUpdate enters A, runs it and takes the
			// transition its result picks, while None keeps A active.
			m_Machine.ManagedUpdate();
			Assert.Equal(_next, m_Machine.activeState.name);
		}

		// a NullState, a disabled state and a state that refuses are passed over
		[Fact]
		public void TransitionSkipsStatesThatCannotBeEntered()
		{
			NullState none = Obj("Null", m_Machine.gameObject, typeof(NullState)).GetComponent<NullState>();
			ScriptedState off = State("Off"), refusing = State("Refusing");
			off.enabled = false;
			refusing.canEnter = false;
			// Candidates are tried in order: the NullState, the disabled Off state and the
			// refusing state are passed over, so C is entered.
			ScriptedState a = State("A", "_successTransitions", none, off, refusing, State("C"));
			a.result = Result.Success;
			Set(m_Machine, "m_DefaultState", a);
			m_Machine.ManagedUpdate();
			Assert.Equal("C", m_Machine.activeState.name);
		}

		[Fact]
		public void PermanentStateTakesOverOnceItCanEnter()
		{
			ScriptedState p = State("P");
			p.canEnter = false;
			Set(m_Machine, "m_DefaultState", State("A"));
			Set(m_Machine, "m_PermanentStates", new StateMachine.AbstractState[] { p });
			m_Machine.ManagedUpdate();
			Assert.Equal("A", m_Machine.activeState.name);
			p.canEnter = true;
			m_Machine.ManagedUpdate();
			m_Machine.ManagedUpdate();
			Assert.Same(p, m_Machine.activeState);
			// Once P can enter it takes over, and the further update keeps it active without
			// entering it again.
			Assert.Single(ScriptedState.s_Log, l => l == "enter P");
		}

		[Fact]
		public void StateHandlerSwitchesOnItsNextUpdateAndRefusesUnknownStates()
		{
			List<string> log = new List<string>();
			StateHandler handler = new StateHandler();
			foreach (string n in new[] { "idle", "walk" })
				handler.AddState(n, () => log.Add("enter " + n), () => log.Add("leave " + n), () => log.Add("update " + n));
			handler.SwitchState("IDLE");
			// SwitchState only records the request, and nothing runs until Update; IDLE matched
			// the state added as idle.
			Assert.Empty(log);
			handler.Update();
			handler.SwitchState("walk");
			handler.Update();
			string error = Logged(() => handler.SwitchState("run"));
			// The unknown name is refused with an error, so this Update keeps walk and logs a
			// second "update walk".
			handler.Update();
			Assert.Contains("could not find state with name 'run'", error);
			Assert.Equal("enter idle,update idle,leave idle,enter walk,update walk,update walk", string.Join(",", log));
		}
	}
}
