// Stand-in for UnityEngine.JsonUtility: Unity's rules (public fields and [SerializeField] private fields,
// no properties, no statics, no [NonSerialized]) handed to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Hands every call to Newtonsoft.Json, whose resolver walks the type from the most derived
	/// class upward and puts each base class's eligible fields ahead of the derived ones.
	/// </summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityFieldsResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
		};

		public static string ToJson(object _obj, bool _prettyPrint = false)
		{
			return JsonConvert.SerializeObject(_obj, _prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
		}

		public static T FromJson<T>(string _json)
		{
			return JsonConvert.DeserializeObject<T>(_json, s_Settings);
		}

		sealed class UnityFieldsResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type _type)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				for (Type t = _type; t != null && t != typeof(object); t = t.BaseType)
				{
					List<MemberInfo> own = new List<MemberInfo>();
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
							own.Add(f);
					}
					members.InsertRange(0, own);
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo _member, MemberSerialization _memberSerialization)
			{
				JsonProperty p = base.CreateProperty(_member, _memberSerialization);
				p.Readable = true;
				p.Writable = true;
				return p;
			}
		}
	}
}
