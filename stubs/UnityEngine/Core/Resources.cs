// Stand-in for UnityEngine.Resources and TextAsset. Load finds a data file that ships with the game in a
// folder named Resources beside the assembly (the build copies the game's Resources folders there) and
// answers a TextAsset; art types answer a blank placeholder asset named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Caches assets per type and path until Reset; a TextAsset is read from the first Resources
	/// folder holding a file with that name and any extension.
	/// </summary>
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(string _name, byte[] _bytes)
		{
			m_Name = _name;
			m_Bytes = _bytes;
		}

		public string text
		{
			get { return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); }
		}
	}

	public static class Resources
	{
		static List<string> s_Folders;
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		internal static void Reset()
		{
			s_Loaded.Clear();
		}

		/// <summary>
		/// Unity's untyped Load returns an asset of any type at the path; this one looks only for a
		/// TextAsset.
		/// </summary>
		public static Object Load(string _path)
		{
			return Load(_path, typeof(TextAsset));
		}

		public static T Load<T>(string _path) where T : Object
		{
			return Load(_path, typeof(T)) as T;
		}

		static Object Load(string _path, Type _type)
		{
			string key = _type.FullName + ":" + _path;
			if (s_Loaded.TryGetValue(key, out Object asset) && asset)
				return asset;
			if (_type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = FindFile(_path);
				asset = file == null ? null : new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			}
			else if (_type == typeof(GameObject))
				asset = PlayerLoop.CreatePrefab(Path.GetFileName(_path));
			else
			{
				asset = typeof(ScriptableObject).IsAssignableFrom(_type) ? ScriptableObject.CreateInstance(_type) : (Object)Activator.CreateInstance(_type, true);
				asset.name = Path.GetFileName(_path);
			}
			if (asset != null)
				s_Loaded[key] = asset;
			return asset;
		}

		static string FindFile(string _path)
		{
			if (s_Folders == null)
			{
				s_Folders = new List<string>();
				foreach (string dir in Directory.GetDirectories(AppContext.BaseDirectory, "*", SearchOption.AllDirectories))
				{
					if (Path.GetFileName(dir) == "Resources")
						s_Folders.Add(dir);
				}
			}
			foreach (string folder in s_Folders)
			{
				string dir = Path.GetDirectoryName(Path.Combine(folder, _path));
				if (!Directory.Exists(dir))
					continue;
				foreach (string file in Directory.GetFiles(dir, Path.GetFileName(_path) + ".*"))
				{
					if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(_path))
						return file;
				}
			}
			return null;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.s_Objects)
			{
				if (!o.m_Destroyed && o is T t)
					list.Add(t);
			}
			return list.ToArray();
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
