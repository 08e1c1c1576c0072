// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: a component knows its GameObject and
// delegates the component searches to it; Behaviour adds `enabled` (OnEnable/OnDisable as in Unity).
// Lifecycle state: m_Awoken (Awake sent), m_EnabledCalled (OnEnable sent and OnDisable not yet).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;
		internal bool m_EnabledCalled;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.m_Transform; }
		}

		internal virtual bool IsEnabledFlag
		{
			get { return true; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type _type)
		{
			return m_GameObject.GetComponent(_type);
		}

		public T GetComponentInChildren<T>(bool _includeInactive = false)
		{
			return m_GameObject.GetComponentInChildren<T>(_includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
		{
			return m_GameObject.GetComponentsInChildren<T>(_includeInactive);
		}

		public void GetComponentsInChildren<T>(List<T> _results)
		{
			m_GameObject.GetComponentsInChildren(_results);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (Engine.s_Building || !m_Awoken || !m_GameObject.IsLive)
					return;
				if (value)
					Engine.ActivateComponent(this);
				else if (m_EnabledCalled)
				{
					m_EnabledCalled = false;
					Engine.Send(this, "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_EnabledCalled; }
		}

		internal override bool IsEnabledFlag
		{
			get { return m_Enabled; }
		}
	}
}
