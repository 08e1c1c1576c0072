// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java here; each call is printed
// as "[Android] ..." and answers default(T).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal string m_ClassName;

		internal AndroidJavaObject()
		{
		}

		public AndroidJavaObject(string _className, params object[] _args)
		{
			m_ClassName = _className;
			Debug.Log("[Android] new " + _className + "(" + string.Join(", ", _args) + ")");
		}

		public void Call(string _methodName, params object[] _args)
		{
			Debug.Log("[Android] " + m_ClassName + "." + _methodName + "(" + string.Join(", ", _args) + ")");
		}

		/// <summary>
		/// Gives default(T) in this stub, where Unity returns the Java method's result.
		/// </summary>
		public T Call<T>(string _methodName, params object[] _args)
		{
			Call(_methodName, _args);
			return default(T);
		}

		public T CallStatic<T>(string _methodName, params object[] _args)
		{
			Call(_methodName, _args);
			return default(T);
		}

		public T GetStatic<T>(string _fieldName)
		{
			Debug.Log("[Android] " + m_ClassName + "." + _fieldName);
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string _className)
		{
			m_ClassName = _className;
		}
	}
}
