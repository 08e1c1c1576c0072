// Stand-in for the Unity player's native object core: the object registry, the scenes' root lists,
// lifecycle messages in Unity's order (found by name through the type hierarchy, non-public included,
// the most derived declaration winning), destruction, and the coroutine scheduler.
// Awake/OnEnable/OnDisable/OnDestroy go to every component that declares them (the engine's own
// components included); Start/Update/LateUpdate only to MonoBehaviours (PlayerLoop.RunFrame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	internal static class Engine
	{
		internal const int kScene = 0, kDontDestroy = 1, kPrefab = 2;
		const int kWaitFrame = 0, kWaitSeconds = 1, kWaitRealtime = 2, kWaitEndOfFrame = 3, kWaitCoroutine = 4;

		internal static readonly List<Object> s_Objects = new List<Object>();
		internal static readonly List<GameObject> s_SceneRoots = new List<GameObject>();
		internal static readonly List<GameObject> s_DdolRoots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Component> s_Ticks = new List<Component>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();
		// a scene builder is running: no lifecycle calls until it returns
		internal static bool s_Building;
		static bool s_InEndOfFrame;
		static bool s_AnyDestroyed;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static List<GameObject> RootList(int _kind)
		{
			return _kind == kScene ? s_SceneRoots : _kind == kDontDestroy ? s_DdolRoots : null;
		}

		internal static List<GameObject> LoadedRoots()
		{
			List<GameObject> roots = new List<GameObject>(s_SceneRoots);
			roots.AddRange(s_DdolRoots);
			return roots;
		}

		internal static void Attach(Component _component, GameObject _go)
		{
			_component.m_GameObject = _go;
			_go.m_Components.Add(_component);
			if (_component is MonoBehaviour mb)
				s_Behaviours.Add(mb);
			if (_component is IEngineTick)
				s_Ticks.Add(_component);
		}

		// ---- messages

		static MethodInfo Message(Type _type, string _name, int _argCount)
		{
			if (!s_Messages.TryGetValue(_type, out Dictionary<string, MethodInfo> byName))
				s_Messages[_type] = byName = new Dictionary<string, MethodInfo>();
			if (!byName.TryGetValue(_name, out MethodInfo found))
			{
				for (Type t = _type; found == null && t != null && t != typeof(Object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == _name && m.GetParameters().Length == _argCount)
						{
							found = m;
							break;
						}
					}
				}
				byName[_name] = found;
			}
			return found;
		}

		// a SendMessage receiver: a method of that name taking the value, or nothing
		internal static MethodInfo FindMessage(Type _type, string _name, object _value)
		{
			for (Type t = _type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != _name)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && (_value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(_value))))
						return m;
				}
			}
			return null;
		}

		// calls the game's code; its exceptions are logged and the frame goes on, as in Unity
		internal static object Invoke(MethodInfo _method, object _target, object[] _args)
		{
			try
			{
				return _method.Invoke(_target, _args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Send(Object _target, string _name, params object[] _args)
		{
			MethodInfo m = Message(_target.GetType(), _name, _args.Length);
			if (m == null)
				return;
			// IEnumerator Start() and the like run as coroutines
			if (Invoke(m, _target, _args) is IEnumerator routine && _target is MonoBehaviour mb)
				StartCoroutine(mb, routine);
		}

		// ---- activation

		internal static void LiveChanged(GameObject _go, bool _wasLive)
		{
			if (s_Building)
				return;
			bool live = _go.IsLive;
			if (live && !_wasLive)
				Activate(_go);
			else if (!live && _wasLive)
				Deactivate(_go);
		}

		// the object became active in a scene: Awake then OnEnable per component, then its children
		internal static void Activate(GameObject _go)
		{
			foreach (Component c in _go.m_Components.ToArray())
			{
				if (!_go.IsLive)
					return;
				if (!c.m_Destroyed)
					ActivateComponent(c);
			}
			foreach (Transform child in _go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.IsLive)
					Activate(child.m_GameObject);
			}
		}

		internal static void ActivateComponent(Component _c)
		{
			if (!_c.m_Awoken)
			{
				_c.m_Awoken = true;
				Send(_c, "Awake");
			}
			if (!_c.m_Destroyed && _c.IsEnabledFlag && !_c.m_EnabledCalled && _c.m_GameObject.IsLive)
			{
				_c.m_EnabledCalled = true;
				Send(_c, "OnEnable");
			}
		}

		// the object stopped being active: OnDisable down the hierarchy, coroutines stop
		internal static void Deactivate(GameObject _go)
		{
			foreach (Component c in _go.m_Components.ToArray())
			{
				if (c.m_EnabledCalled)
				{
					c.m_EnabledCalled = false;
					Send(c, "OnDisable");
				}
				if (c is MonoBehaviour mb)
					StopAllCoroutines(mb);
			}
			foreach (Transform child in _go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf)
					Deactivate(child.m_GameObject);
			}
		}

		// ---- destruction

		internal static void DestroyNow(Object _obj)
		{
			if (_obj.m_Destroyed)
				return;
			s_AnyDestroyed = true;
			if (_obj is GameObject go)
			{
				if (go.IsLive)
					Deactivate(go);
				DestroyTree(go);
				go.m_Transform.Detach();
			}
			else if (_obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + _obj.name + "'. Destroy the game object instead.");
			else if (_obj is Component c)
			{
				if (c.m_EnabledCalled)
				{
					c.m_EnabledCalled = false;
					Send(c, "OnDisable");
				}
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
			}
			else
			{
				if (_obj is ScriptableObject)
				{
					Send(_obj, "OnDisable");
					Send(_obj, "OnDestroy");
				}
				_obj.m_Destroyed = true;
			}
		}

		static void DestroyTree(GameObject _go)
		{
			foreach (Component c in _go.m_Components.ToArray())
				DestroyComponent(c);
			foreach (Transform child in _go.m_Transform.m_Children.ToArray())
				DestroyTree(child.m_GameObject);
			_go.m_Destroyed = true;
		}

		static void DestroyComponent(Component _c)
		{
			if (_c is MonoBehaviour mb)
				StopAllCoroutines(mb);
			if (_c.m_Awoken)
				Send(_c, "OnDestroy");
			_c.m_Destroyed = true;
		}

		// Destroy() calls that are due, at the end of the frame
		internal static void RunDestroys()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (KeyValuePair<Object, double> d in s_PendingDestroys.ToArray())
				{
					if (d.Value > Time.s_Time + 1e-5)
						continue;
					s_PendingDestroys.Remove(d);
					DestroyNow(d.Key);
					any = true;
				}
			}
		}

		// drops destroyed entries from the registries
		internal static void Compact()
		{
			s_Coroutines.RemoveAll(c => c.m_Done);
			if (!s_AnyDestroyed)
				return;
			s_AnyDestroyed = false;
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(o => o.m_Destroyed);
			s_Ticks.RemoveAll(o => o.m_Destroyed);
		}

		// active objects of a type in the loaded scenes, depth first
		internal static List<Object> FindInScenes(Type _type, bool _first)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject root in LoadedRoots())
			{
				if (FindIn(root, _type, _first, found) && _first)
					break;
			}
			return found;
		}

		static bool FindIn(GameObject _go, Type _type, bool _first, List<Object> _found)
		{
			if (!_go.activeInHierarchy)
				return false;
			if (_type.IsInstanceOfType(_go))
				_found.Add(_go);
			foreach (Component c in _go.m_Components)
			{
				if (_type.IsInstanceOfType(c))
					_found.Add(c);
			}
			if (_first && _found.Count > 0)
				return true;
			foreach (Transform child in _go.m_Transform.m_Children)
			{
				if (FindIn(child.m_GameObject, _type, _first, _found) && _first)
					return true;
			}
			return false;
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			if (!_owner.m_GameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + _owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = _owner };
			co.m_Stack.Push(_routine);
			_owner.m_Coroutines.Add(co);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		// (coroutines waiting for a stopped one keep waiting)
		internal static void StopCoroutine(Coroutine _co)
		{
			_co.m_Done = true;
			_co.m_Stack.Clear();
			_co.m_Owner.m_Coroutines.Remove(_co);
		}

		static void StopAllCoroutines(MonoBehaviour _mb)
		{
			foreach (Coroutine co in _mb.m_Coroutines.ToArray())
				StopCoroutine(co);
		}

		// runs the coroutine up to its next wait; a nested IEnumerator runs at once, in the same step
		static void Step(Coroutine _co)
		{
			while (!_co.m_Done)
			{
				IEnumerator top = _co.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(_co);
					return;
				}
				if (_co.m_Done)
					return;
				if (!more)
				{
					_co.m_Stack.Pop();
					if (_co.m_Stack.Count == 0)
					{
						Finish(_co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					_co.m_Stack.Push(nested);
					continue;
				}
				if (y is Coroutine other)
				{
					if (other.m_Done)
						continue;
					_co.m_WaitKind = kWaitCoroutine;
					other.m_Waiters.Add(_co);
					return;
				}
				_co.m_WaitFrame = Time.s_FrameCount;
				_co.m_WaitKind = kWaitFrame;
				if (y is WaitForSeconds ws)
				{
					_co.m_WaitKind = kWaitSeconds;
					_co.m_WaitUntil = Time.s_Time + ws.m_Seconds;
				}
				else if (y is WaitForSecondsRealtime wr)
				{
					_co.m_WaitKind = kWaitRealtime;
					_co.m_WaitUntil = Time.s_UnscaledTime + wr.m_Seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					_co.m_WaitKind = kWaitEndOfFrame;
					if (!s_InEndOfFrame)
						_co.m_WaitFrame--;
				}
				return;
			}
		}

		// done: the coroutines waiting for it go on at once
		static void Finish(Coroutine _co)
		{
			StopCoroutine(_co);
			foreach (Coroutine waiter in _co.m_Waiters)
			{
				if (!waiter.m_Done)
					Step(waiter);
			}
		}

		// resumes the coroutines whose wait is over: in the frame (after Update) or at its end
		internal static void RunCoroutines(bool _endOfFrame)
		{
			s_InEndOfFrame = _endOfFrame;
			int frame = Time.s_FrameCount;
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || frame <= co.m_WaitFrame)
					continue;
				bool due;
				switch (co.m_WaitKind)
				{
					case kWaitFrame: due = !_endOfFrame; break;
					case kWaitSeconds: due = !_endOfFrame && Time.s_Time >= co.m_WaitUntil - 1e-5; break;
					case kWaitRealtime: due = !_endOfFrame && Time.s_UnscaledTime >= co.m_WaitUntil - 1e-5; break;
					case kWaitEndOfFrame: due = _endOfFrame; break;
					default: due = false; break;
				}
				if (due)
					Step(co);
			}
			s_InEndOfFrame = false;
		}

		// drops everything (PlayerLoop.Reset): every object counts as destroyed
		internal static void Reset()
		{
			foreach (Object o in s_Objects)
				o.m_Destroyed = true;
			foreach (Coroutine co in s_Coroutines)
				co.m_Done = true;
			s_Objects.Clear();
			s_SceneRoots.Clear();
			s_DdolRoots.Clear();
			s_Behaviours.Clear();
			s_Ticks.Clear();
			s_Coroutines.Clear();
			s_PendingDestroys.Clear();
			s_Building = false;
		}
	}
}
