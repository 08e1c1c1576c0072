using System;
using System.IO;
using System.Reflection;
using Renvefen.Framework;
using UnityEngine;
using UnityEngine.StandIn;

namespace Tests.Framework
{
	// Each test starts from an empty engine world; the helpers set what a scene or asset would hold.
	public abstract class FrameworkTest
	{
		protected FrameworkTest()
		{
			// xUnit builds a new instance for every test, so this runs before each one; without it
			// the objects and logged sounds of the previous test would still be there.
			PlayerLoop.Reset();
			SoundLog.lines.Clear();
		}

		// a serialized field by name, private ones and those of base classes too (null _target: a static of _type)
		protected static void Set(object _target, string _field, object _value, Type _type = null)
		{
			// DeclaredOnly makes each type report only its own fields, and a base type's private
			// field is found only on that base type, so the walk goes up the chain. The first
			// match wins, so a field a subclass redeclares is the one set.
			for (Type t = _type ?? _target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(_field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(_target, _value);
					return;
				}
			}
			// No type in the chain declares the field, so a misspelt name fails the test here.
			throw new MissingFieldException(_field);
		}

		// one of the framework's internal types
		protected static Type FrameworkType(string _name)
		{
			// With throwOnError true, a wrong name throws instead of returning null.
			return typeof(GamePad).Assembly.GetType("Renvefen.Framework." + _name, true);
		}

		// a scene object with components, under _parent when given
		protected static GameObject Obj(string _name, GameObject _parent, params Type[] _components)
		{
			GameObject go = new GameObject(_name);
			if (_parent != null)
				go.transform.SetParent(_parent.transform, false);
			foreach (Type t in _components)
				go.AddComponent(t);
			return go;
		}

		// what the engine logged (Debug.Log*) while _action ran
		protected static string Logged(Action _action)
		{
			TextWriter old = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				_action();
			}
			finally
			{
				// Console.Out is put back even if _action throws, so later tests still write to
				// the real output.
				Console.SetOut(old);
			}
			return log.ToString();
		}
	}
}
