// Part of the plain stand-in for the Unity engine (Unity is not available here): JsonUtility,
// handed on to Newtonsoft.Json with Unity's field rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		/// <summary>Public fields and [SerializeField] fields, never properties; no constructor needed.</summary>
		private class UnityFieldsResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var members = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsNotSerialized || f.IsInitOnly && !f.IsPublic)
							continue;
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType))
							members.Insert(members.Count(m => m.DeclaringType != t), f);
					}
				}
				return members;
			}

			private static bool IsSerializableType(Type type)
			{
				// Element types are checked recursively, so a List of Lists or an array of arrays
				// passes here, unlike Unity, which does not serialize such nested collection
				// fields.
				if (type.IsArray)
					return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					return IsSerializableType(type.GetGenericArguments()[0]);
				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Namespace == "UnityEngine")
					return true;
				return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericTypeDefinition;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				if (objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
					contract.DefaultCreator = () => FormatterServices.GetUninitializedObject(objectType);
				else
					contract.DefaultCreatorNonPublic = true;
				return contract;
			}
		}

		private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityFieldsResolver(),
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		};

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			return JsonConvert.DeserializeObject(json, type, Settings);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
		}

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			// Newtonsoft writes null for a null class-typed field and gives JSON for a top-level
			// array or primitive, unlike Unity's JsonUtility, which writes an instance with
			// default values for a null class field and handles only objects at the top level.
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
		}
	}
}
