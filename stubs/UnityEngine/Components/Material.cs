// Stand-in for UnityEngine.Material and Shader: values kept, nothing rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public void SetFloat(string _name, float _value)
		{
			m_Floats[_name] = _value;
		}
	}

	public class Shader : Object
	{
		public static void SetGlobalTexture(string _name, Texture _texture)
		{
		}
	}
}
