// Stand-in for UnityEngine.GameObject: name, layer, active state, the component list, hierarchy searches,
// SendMessage by reflection and GameObject.Find. Lifecycle calls go through StandIn/Engine.cs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal Transform m_Transform;
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		// for a root: which root list holds it (Engine.kScene, kDontDestroy, kPrefab)
		internal int m_Kind;

		public GameObject(string _name) : this(_name, true)
		{
		}

		public GameObject(string _name, params Type[] _components) : this(_name, true)
		{
			foreach (Type t in _components)
				AddComponent(t);
		}

		internal GameObject(string _name, bool _sceneRoot)
		{
			m_Name = _name;
			m_Transform = new Transform();
			Engine.Attach(m_Transform, this);
			if (_sceneRoot)
				Engine.s_SceneRoots.Add(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform p = m_Transform.m_Parent;
				return m_ActiveSelf && ((object)p == null || p.m_GameObject.activeInHierarchy);
			}
		}

		// in a loaded scene (not a prefab asset) and active: gets lifecycle calls
		internal bool IsLive
		{
			get { return !m_Destroyed && activeInHierarchy && m_Transform.Root.m_GameObject.m_Kind != Engine.kPrefab; }
		}

		public void SetActive(bool _value)
		{
			if (m_ActiveSelf == _value)
				return;
			bool wasLive = IsLive;
			m_ActiveSelf = _value;
			Engine.LiveChanged(this, wasLive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type _type)
		{
			if (typeof(Transform).IsAssignableFrom(_type))
			{
				if (_type == typeof(RectTransform) && !(m_Transform is RectTransform))
					m_Transform.ReplaceWithRectTransform();
				return m_Transform;
			}
			foreach (RequireComponent req in _type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if ((object)GetComponent(req.m_Type) == null)
					AddComponent(req.m_Type);
			}
			// Here only RequireComponent is honoured. Unity also refuses a second component of a
			// type marked DisallowMultipleComponent.
			Component c = (Component)Activator.CreateInstance(_type, true);
			Engine.Attach(c, this);
			if (!Engine.s_Building && IsLive)
				Engine.ActivateComponent(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T t)
					return t;
			}
			return default(T);
		}

		public Component GetComponent(Type _type)
		{
			foreach (Component c in m_Components)
			{
				if (_type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component[] GetComponents(Type _type)
		{
			return m_Components.FindAll(c => _type.IsInstanceOfType(c)).ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T t)
					list.Add(t);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool _includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(list, _includeInactive, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(list, _includeInactive, false);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(List<T> _results)
		{
			_results.Clear();
			Collect(_results, false, false);
		}

		// depth first, this object first; inactive objects only when asked
		internal bool Collect<T>(List<T> _list, bool _includeInactive, bool _first)
		{
			if (!_includeInactive && !activeInHierarchy)
				return false;
			foreach (Component c in m_Components)
			{
				if (c is T t)
				{
					_list.Add(t);
					if (_first)
						return true;
				}
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				if (child.m_GameObject.Collect(_list, _includeInactive, _first) && _first)
					return true;
			}
			return false;
		}

		public void SendMessage(string _methodName, object _value = null, SendMessageOptions _options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				MethodInfo m = Engine.FindMessage(c.GetType(), _methodName, _value);
				if (m == null)
					continue;
				received = true;
				Engine.Invoke(m, c, m.GetParameters().Length == 1 ? new[] { _value } : null);
			}
			if (!received && _options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + _methodName + " has no receiver!");
		}

		// active objects by name, or by path ("a/b/c"; a leading '/' starts at a root)
		public static GameObject Find(string _name)
		{
			bool fromRoot = _name.StartsWith("/");
			string path = fromRoot ? _name.Substring(1) : _name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject root in Engine.LoadedRoots())
			{
				GameObject found = FindIn(root, first, slash < 0 ? null : path.Substring(slash + 1), !fromRoot);
				if ((object)found != null)
					return found;
			}
			return null;
		}

		static GameObject FindIn(GameObject _go, string _first, string _rest, bool _deep)
		{
			if (!_go.activeInHierarchy)
				return null;
			if (_go.m_Name == _first)
			{
				if (_rest == null)
					return _go;
				Transform t = _go.m_Transform.Find(_rest);
				if ((object)t != null && t.m_GameObject.activeInHierarchy)
					return t.m_GameObject;
			}
			if (!_deep)
				return null;
			foreach (Transform child in _go.m_Transform.m_Children)
			{
				GameObject found = FindIn(child.m_GameObject, _first, _rest, true);
				if ((object)found != null)
					return found;
			}
			return null;
		}
	}
}
