// Stand-in for Unity's scene deserialization: fills a new component's still-null serialized fields as a scene would
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class SceneData
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0]);
			// Every value type passes here, including structs without [Serializable] such as
			// DateTime, which Unity does not serialize.
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsGameSerializable(t);
		}

		// 게임의 [Serializable] 클래스 (System, Newtonsoft 의 것은 아님)
		internal static bool IsGameSerializable(Type t)
		{
			if (!t.IsClass || !t.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(t))
				return false;
			string asm = t.Assembly.GetName().Name;
			return !asm.StartsWith("System") && !asm.StartsWith("Newtonsoft") && asm != "mscorlib" && asm != "netstandard";
		}

		// made: 지금 채우는 중인 [Serializable] 타입들 (순환 방지)
		internal static void Fill(object target, GameObject owner, List<Type> made)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (IsSerialized(f) && f.GetValue(target) == null)
					{
						object v = Make(f.FieldType, f.Name, owner, made);
						if (v != null)
							f.SetValue(target, v);
					}
		}

		static object Make(Type type, string field, GameObject owner, List<Type> made)
		{
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			// Unity leaves an unassigned GameObject or component reference null. Here a new
			// inactive child named after the field is made instead.
			if (type == typeof(GameObject))
			{
				GameObject placeholder = Child(owner, field);
				placeholder.m_placeholder = true;
				return placeholder;
			}
			if (typeof(Component).IsAssignableFrom(type))
				return MakeComponent(type, field, owner);
			if (typeof(Object).IsAssignableFrom(type))
				return type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(type);
			if (!IsGameSerializable(type) || made.Contains(type) || type.GetConstructor(Fields, null, Type.EmptyTypes, null) == null)
				return null;
			object o = Activator.CreateInstance(type, true);
			made.Add(type);
			Fill(o, owner, made);
			made.RemoveAt(made.Count - 1);
			return o;
		}

		static Component MakeComponent(Type type, string field, GameObject owner)
		{
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
				return null;
			bool isTransform = typeof(Transform).IsAssignableFrom(type);
			// 그 타입을 가진 조상 객체가 있으면 그것을 쓴다 (순환 방지)
			if (!isTransform)
				for (Transform p = owner.transform; p != null; p = p.m_parent)
				{
					Component found = p.gameObject.Find(type);
					if (found != null)
						return found;
				}
			GameObject go = Child(owner, field);
			Component c = isTransform ? go.transform : go.AddComponent(type);
			go.SetActive(isTransform || !HasOnEnable(type));
			return c;
		}

		static GameObject Child(GameObject owner, string field)
		{
			GameObject go = new GameObject(field.StartsWith("m_") ? field.Substring(2) : field);
			go.SetActive(false);
			go.transform.SetParent(owner.transform, false);
			return go;
		}

		static bool HasOnEnable(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				if (t.GetMethod("OnEnable", Fields, null, Type.EmptyTypes, null) != null)
					return true;
			return false;
		}
	}
}
