// Stand-in for UnityEngine.Coroutine and the yield instructions (WaitForSeconds: scaled game time,
// WaitForSecondsRealtime: unscaled, WaitForEndOfFrame: after LateUpdate). StandIn/Engine.cs runs them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		// the enumerator it was started with, and the nested ones it is running
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal int m_WaitKind;
		internal double m_WaitUntil;
		internal int m_WaitFrame;
		internal bool m_Done;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float _seconds)
		{
			m_Seconds = _seconds;
		}
	}

	public class WaitForSecondsRealtime
	{
		internal readonly float m_Seconds;

		public WaitForSecondsRealtime(float _time)
		{
			m_Seconds = _time;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
