// Stand-in for Unity's Instantiate: clones a GameObject hierarchy with its components (or copies an asset).
// What is copied is what Unity serializes: of the game's classes the public and [SerializeField] fields
// (not static, readonly or [NonSerialized]) of serializable types; of the engine's own classes every field.
// Arrays, List<T> and [Serializable] plain classes/structs are copied element by element, and every
// reference to an object inside the cloned hierarchy is pointed at its clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine.StandIn
{
	/// <summary>
	/// Clones in two passes: CreateCopies first builds the whole object and component tree and
	/// fills the reference map, and only then are component fields copied, so a field can point at
	/// any clone however deep in the tree. The copies get no lifecycle calls while being built;
	/// Instantiate then parents the root or adds it to the scene roots, sets position and rotation,
	/// and calls LiveChanged last. CopyValue hands back a copy already in the map, which also ends
	/// cycles.
	/// </summary>
	internal static class Cloner
	{
		static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;
		static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();
		// the core classes' state is copied by hand (or is per-object lifecycle state)
		static readonly HashSet<Type> s_CoreTypes = new HashSet<Type>
		{
			typeof(Object), typeof(GameObject), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour),
			typeof(ScriptableObject), typeof(Transform), typeof(RectTransform)
		};

		sealed class ReferenceComparer : IEqualityComparer<object>
		{
			public new bool Equals(object _a, object _b)
			{
				return ReferenceEquals(_a, _b);
			}

			public int GetHashCode(object _o)
			{
				return RuntimeHelpers.GetHashCode(_o);
			}
		}

		internal static Object Instantiate(Object _original, Transform _parent, Vector3? _position = null, Quaternion? _rotation = null)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(new ReferenceComparer());
			GameObject source = _original as GameObject ?? (_original as Component)?.m_GameObject;
			if ((object)source == null)
				return CopyAsset(_original, map);

			GameObject root = CreateCopies(source, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, 0);
			}
			root.m_Name = source.m_Name + "(Clone)";
			Transform t = root.m_Transform;
			if ((object)_parent != null)
			{
				t.m_Parent = _parent;
				_parent.m_Children.Add(t);
			}
			else
			{
				root.m_Kind = Engine.kScene;
				Engine.s_SceneRoots.Add(root);
			}
			if (_position.HasValue)
				t.position = _position.Value;
			if (_rotation.HasValue)
				t.rotation = _rotation.Value;
			// Awake/OnEnable of the clone, when it is active in a scene
			Engine.LiveChanged(root, false);
			return (Object)map[_original];
		}

		// the objects and components of the hierarchy, without lifecycle; the root is in no scene yet
		static GameObject CreateCopies(GameObject _source, Dictionary<object, object> _map)
		{
			GameObject copy = new GameObject(_source.m_Name, false);
			copy.m_Kind = Engine.kPrefab;
			copy.m_ActiveSelf = _source.m_ActiveSelf;
			copy.layer = _source.layer;
			_map[_source] = copy;
			Transform st = _source.m_Transform;
			if (st is RectTransform srt)
			{
				copy.m_Transform.ReplaceWithRectTransform();
				RectTransform drt = (RectTransform)copy.m_Transform;
				drt.m_AnchorMin = srt.m_AnchorMin;
				drt.m_AnchorMax = srt.m_AnchorMax;
				drt.m_Pivot = srt.m_Pivot;
				drt.m_SizeDelta = srt.m_SizeDelta;
			}
			Transform dt = copy.m_Transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			_map[st] = dt;
			foreach (Component c in _source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				Engine.Attach(cc, copy);
				if (c is Behaviour b)
					((Behaviour)cc).m_Enabled = b.m_Enabled;
				_map[c] = cc;
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject cc = CreateCopies(child.m_GameObject, _map);
				cc.m_Transform.m_Parent = dt;
				dt.m_Children.Add(cc.m_Transform);
			}
			return copy;
		}

		// Instantiate of a ScriptableObject, Material, ...: a copy of its data
		static Object CopyAsset(Object _original, Dictionary<object, object> _map)
		{
			Object copy = (Object)Activator.CreateInstance(_original.GetType(), true);
			_map[_original] = copy;
			CopyFields(_original, copy, _map, 0);
			copy.m_Name = _original.m_Name + "(Clone)";
			if (copy is ScriptableObject)
			{
				Engine.Send(copy, "Awake");
				Engine.Send(copy, "OnEnable");
			}
			return copy;
		}

		static List<FieldInfo> FieldsOf(Type _type)
		{
			if (s_Fields.TryGetValue(_type, out List<FieldInfo> fields))
				return fields;
			fields = new List<FieldInfo>();
			for (Type t = _type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (s_CoreTypes.Contains(t))
					continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t.Assembly == s_EngineAssembly || IsSerialized(f))
						fields.Add(f);
				}
			}
			s_Fields[_type] = fields;
			return fields;
		}

		static bool IsSerialized(FieldInfo _f)
		{
			return !_f.IsInitOnly && !_f.IsNotSerialized && (_f.IsPublic || _f.IsDefined(typeof(SerializeField), false))
				&& IsSerializableType(_f.FieldType, false);
		}

		static bool IsSerializableType(Type _t, bool _element)
		{
			if (_t.IsPrimitive || _t.IsEnum || _t == typeof(string))
				return true;
			if (typeof(Delegate).IsAssignableFrom(_t))
				return false;
			if (typeof(Object).IsAssignableFrom(_t) || _t.Assembly == s_EngineAssembly)
				return true;
			if (!_element && _t.IsArray && _t.GetArrayRank() == 1)
				return IsSerializableType(_t.GetElementType(), true);
			if (!_element && _t.IsGenericType && _t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(_t.GetGenericArguments()[0], true);
			if (IsSystemType(_t))
				return false;
			return _t.IsSerializable && !_t.IsAbstract;
		}

		static bool IsSystemType(Type _t)
		{
			return _t.Namespace != null && (_t.Namespace == "System" || _t.Namespace.StartsWith("System."));
		}

		static void CopyFields(object _source, object _dest, Dictionary<object, object> _map, int _depth)
		{
			foreach (FieldInfo f in FieldsOf(_source.GetType()))
				f.SetValue(_dest, CopyValue(f.GetValue(_source), _map, _depth + 1));
		}

		static object CopyValue(object _value, Dictionary<object, object> _map, int _depth)
		{
			// Unity gives each reference to a plain [Serializable] class its own copy and fills a
			// null one with a new instance; here null stays null, and an object reached twice
			// shares one copy through the map.
			if (_value == null)
				return null;
			if (_value is Object o)
				return _map.TryGetValue(o, out object clone) ? clone : o;
			// a listener wired to a method of an object in the clone (Unity's persistent call) calls the clone's
			if (_value is Delegate d && d.Target is Object target && _map.TryGetValue(target, out object targetClone))
				return Delegate.CreateDelegate(d.GetType(), targetClone, d.Method);
			Type t = _value.GetType();
			if (t.IsPrimitive || t.IsEnum || _value is string || _value is Delegate || _depth > 10)
				return _value;
			if (!t.IsValueType && _map.TryGetValue(_value, out object done))
				return done;
			if (_value is Array array && t.GetArrayRank() == 1)
			{
				Array copy = (Array)array.Clone();
				_map[_value] = copy;
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), _map, _depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				if (_value is IDictionary dict)
				{
					IDictionary copy = (IDictionary)Activator.CreateInstance(t);
					_map[_value] = copy;
					foreach (DictionaryEntry e in dict)
						copy[CopyValue(e.Key, _map, _depth + 1)] = CopyValue(e.Value, _map, _depth + 1);
					return copy;
				}
				IList list = (IList)Activator.CreateInstance(t);
				_map[_value] = list;
				foreach (object item in (IList)_value)
					list.Add(CopyValue(item, _map, _depth + 1));
				return list;
			}
			// Engine-assembly objects such as UnityEvent are copied with every field, so listeners
			// added at run time come along too, which Unity's Instantiate drops.
			bool engine = t.Assembly == s_EngineAssembly;
			if (IsSystemType(t) || (!engine && !t.IsSerializable))
				return _value;
			if (t.IsValueType)
			{
				// _value is a fresh box: copy the fields in place
				if (!engine)
					CopyFields(_value, _value, _map, _depth);
				return _value;
			}
			object result = engine || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? FormatterServices.GetUninitializedObject(t)
				: Activator.CreateInstance(t, true);
			_map[_value] = result;
			CopyFields(_value, result, _map, _depth);
			return result;
		}
	}
}
