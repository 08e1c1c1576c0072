// Stand-in for UnityEngine.PlayerPrefs: kept in persistentDataPath/playerprefs.json, written on every Set.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		internal static void Reset()
		{
			s_Values = null;
		}

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null)
					return s_Values;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					foreach (JProperty p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
						s_Values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value : (string)p.Value;
				}
				return s_Values;
			}
		}

		static void Set(string _key, object _value)
		{
			Values[_key] = _value;
			// Writes the whole file on every Set; Unity writes preferences to disk on Save or at
			// quit instead.
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_Values, Formatting.Indented));
		}

		public static bool HasKey(string _key)
		{
			return Values.ContainsKey(_key);
		}

		public static int GetInt(string _key, int _defaultValue = 0)
		{
			return Values.TryGetValue(_key, out object v) && v is int i ? i : _defaultValue;
		}

		public static string GetString(string _key, string _defaultValue = "")
		{
			return Values.TryGetValue(_key, out object v) && v is string s ? s : _defaultValue;
		}

		public static void SetInt(string _key, int _value)
		{
			Set(_key, _value);
		}

		public static void SetString(string _key, string _value)
		{
			Set(_key, _value);
		}
	}
}
