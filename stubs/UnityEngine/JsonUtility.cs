// Stand-in for Unity's JsonUtility: hands on to Newtonsoft.Json with Unity's rule (public or [SerializeField] fields only)
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

		/// <summary>
		/// Newtonsoft also reads dictionaries and top-level arrays, which Unity's JsonUtility does
		/// not support.
		/// </summary>
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, s_settings); }

		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				List<MemberInfo> fields = new List<MemberInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
							fields.Add(f);
				return fields;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}
	}
}
