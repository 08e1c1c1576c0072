// Stand-in for UnityEngine.MonoBehaviour: the game's scripts. Its messages (Awake, Start, Update, ...)
// are called by StandIn/Engine.cs and StandIn/PlayerLoop.cs; coroutines run in Engine's scheduler.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			return Engine.StartCoroutine(this, _routine);
		}

		public void StopCoroutine(Coroutine _routine)
		{
			if (_routine != null)
				Engine.StopCoroutine(_routine);
		}
	}
}
