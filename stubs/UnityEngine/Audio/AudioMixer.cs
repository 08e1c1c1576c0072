// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup: mixer assets; a mixer keeps its float parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public bool SetFloat(string _name, float _value)
		{
			m_Floats[_name] = _value;
			return true;
		}

		public bool GetFloat(string _name, out float _value)
		{
			return m_Floats.TryGetValue(_name, out _value);
		}
	}

	public class AudioMixerGroup : Object
	{
	}
}
