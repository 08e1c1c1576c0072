// Stand-in for UnityEngine.ScriptableObject: a data asset. CreateInstance sends Awake and OnEnable.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type _type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(_type, true);
			Engine.Send(so, "Awake");
			Engine.Send(so, "OnEnable");
			return so;
		}
	}
}
