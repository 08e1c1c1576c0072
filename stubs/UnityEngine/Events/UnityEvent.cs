// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent(<T0>), a list of listeners called in order.
// A scene's persistent listeners (a button calling OnButton("start") on a component) are added as lambdas.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 _arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> m_Listeners = new List<UnityAction>();

		public void AddListener(UnityAction _call)
		{
			m_Listeners.Add(_call);
		}

		public void RemoveListener(UnityAction _call)
		{
			m_Listeners.Remove(_call);
		}

		public void Invoke()
		{
			// a copy: a listener may remove itself while called
			foreach (UnityAction call in m_Listeners.ToArray())
			{
				call();
			}
		}
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> _call)
		{
			m_Listeners.Add(_call);
		}

		public void Invoke(T0 _arg0)
		{
			foreach (UnityAction<T0> call in m_Listeners.ToArray())
			{
				call(_arg0);
			}
		}
	}
}
