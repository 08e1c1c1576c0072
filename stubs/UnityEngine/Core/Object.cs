// Stand-in for UnityEngine.Object: the base of every engine object. Keeps Unity's "fake null"
// (a destroyed object compares equal to null), instance ids, Instantiate (clones, see StandIn/Cloner.cs),
// Destroy at the end of the frame and the FindObjectOfType searches over the loaded scene(s).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;

		internal string m_Name = "";
		internal bool m_Destroyed;
		readonly int m_InstanceId;

		public Object()
		{
			m_InstanceId = ++s_NextId;
			Engine.s_Objects.Add(this);
		}

		public string name
		{
			// A destroyed object still gives and takes its name here, where Unity throws
			// MissingReferenceException.
			get { return this is Component c && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set
			{
				if (this is Component c && (object)c.m_GameObject != null)
					c.m_GameObject.m_Name = value;
				else
					m_Name = value;
			}
		}

		public int GetInstanceID()
		{
			return m_InstanceId;
		}

		public override string ToString()
		{
			return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object _o)
		{
			return (object)_o == null || _o.m_Destroyed;
		}

		public static bool operator ==(Object _a, Object _b)
		{
			bool aNull = IsNull(_a), bNull = IsNull(_b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(_a, _b);
		}

		public static bool operator !=(Object _a, Object _b)
		{
			return !(_a == _b);
		}

		public static implicit operator bool(Object _o)
		{
			return !IsNull(_o);
		}

		public static T Instantiate<T>(T _original) where T : Object
		{
			return (T)Cloner.Instantiate(_original, null);
		}

		public static void Destroy(Object _obj, float _delay = 0f)
		{
			if (!IsNull(_obj))
				Engine.s_PendingDestroys.Add(new KeyValuePair<Object, double>(_obj, Time.s_Time + _delay));
		}

		public static void DestroyImmediate(Object _obj)
		{
			if (!IsNull(_obj))
				Engine.DestroyNow(_obj);
		}

		public static void DontDestroyOnLoad(Object _target)
		{
			GameObject go = _target as GameObject ?? (_target as Component)?.gameObject;
			if (IsNull(go))
				return;
			if ((object)go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			if (Engine.s_SceneRoots.Remove(go))
				Engine.s_DdolRoots.Add(go);
		}

		public static Object FindObjectOfType(Type _type)
		{
			List<Object> found = Engine.FindInScenes(_type, true);
			return found.Count > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type _type)
		{
			List<Object> found = Engine.FindInScenes(_type, false);
			// typed array, as Unity's: callers cast the result to T[]
			Object[] result = (Object[])Array.CreateInstance(_type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}
}
