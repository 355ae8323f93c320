// Stand-in for Unity's UnityEngine.Object: identity, destroyed-is-null, Instantiate, Destroy, DontDestroyOnLoad
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static readonly List<KeyValuePair<Object, float>> s_toDestroy = new List<KeyValuePair<Object, float>>();
		string m_name;
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		#region null 비교 (파괴된 객체는 null)
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b)
				return !a && !b;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		#endregion

		#region Destroy
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		// 프레임 끝에, 또는 t 초(scaled) 뒤에
		public static void Destroy(Object obj, float t)
		{
			if (obj)
				s_toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj)
		{
			if (obj)
				obj.DestroyNow();
		}
		internal virtual void DestroyNow() { m_destroyed = true; }
		internal static void FlushDestroy()
		{
			for (int i = 0; i < s_toDestroy.Count; i++)
			{
				if (s_toDestroy[i].Value > Time.time)
					continue;
				Object o = s_toDestroy[i].Key;
				s_toDestroy.RemoveAt(i--);
				if (o)
					o.DestroyNow();
			}
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null)
				go = ((Component)target).gameObject;
			// A GameObject that has a parent is marked here too, while Unity keeps only root
			// GameObjects and warns for others.
			go.m_keep = true;
		}
		#endregion

		#region Instantiate
		// 계층을 복제하고 컴포넌트 필드를 복사, 원본 계층 안을 가리키는 참조는 복제본으로 바꾼다
		public static T Instantiate<T>(T original) where T : Object
		{
			Component comp = original as Component;
			GameObject go = comp != null ? comp.gameObject : original as GameObject;
			// Only GameObjects and Components are cloned in this stub. Any other Object, such as a
			// Sprite or TextAsset, throws ArgumentException, while Unity's Instantiate also copies
			// assets.
			if (go == null)
				throw new ArgumentException("Instantiate: only GameObjects and Components are cloned here");
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(go, map);
			clone.name = go.name + "(Clone)";
			Transform src = go.transform, dst = clone.transform;
			if (!go.m_placeholder)
			{
				dst.localPosition = src.position;
				dst.localEulerAngles = src.eulerAngles;
				dst.localScale = src.lossyScale;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Transform)
					continue;
				Component c = pair.Key as Component;
				if (c != null)
					CopyFields(c, pair.Value, map, 0);
			}
			clone.SetActive(go.m_placeholder || go.activeSelf);
			return comp != null ? (T)map[comp] : (T)(Object)clone;
		}

		static GameObject CloneTree(GameObject go, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(go.name);
			clone.SetActive(false);
			clone.m_placeholder = go.m_placeholder;
			map[go] = clone;
			Transform src = go.transform, dst = clone.transform;
			map[src] = dst;
			dst.localPosition = src.localPosition;
			dst.localEulerAngles = src.localEulerAngles;
			dst.localScale = src.localScale;
			CopyFields(src, dst, map, 0);
			foreach (Component c in go.m_components)
			{
				if (c is Transform)
					continue;
				Component n = clone.Attach(c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)n).m_enabled = b.m_enabled;
				map[c] = n;
			}
			foreach (Transform child in src.m_children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(dst, false);
				cc.SetActive(child.gameObject.activeSelf);
			}
			return clone;
		}

		// 엔진 타입의 상태는 모두, 게임 타입은 직렬화 필드만 (Unity 처럼)
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == typeof(Object).Assembly || SceneData.IsSerialized(f))
						f.SetValue(dst, Remap(f.GetValue(src), map, depth));
		}

		static object Remap(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null)
				return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object n;
				return map.TryGetValue(o, out n) ? n : o;
			}
			Events.UnityEventBase ev = v as Events.UnityEventBase;
			if (ev != null)	// 런타임 리스너는 버리고 씬의 호출만 복제본으로
			{
				var n = (Events.UnityEventBase)Activator.CreateInstance(v.GetType());
				foreach (KeyValuePair<Object, string> call in ev.m_persistentCalls)
					n.AddPersistentListener((Object)Remap(call.Key, map, depth), call.Value);
				return n;
			}
			Array a = v as Array;
			if (a != null)
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++)
					n.SetValue(Remap(a.GetValue(i), map, depth), i);
				return n;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v)
					n.Add(Remap(e, map, depth));
				return n;
			}
			if (SceneData.IsGameSerializable(type) && depth < 7)
			{
				object n = Activator.CreateInstance(type, true);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return v;
		}
		#endregion
	}
}
