// Stand-in for Unity's GameObject: components, activation, Find, GetComponent(s), SendMessage
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		// 장면 데이터를 채우는 동안 깨어날 컴포넌트 (채우기가 끝나면 위에서부터 Awake)
		static readonly List<MonoBehaviour> s_deferred = new List<MonoBehaviour>();
		internal static int s_filling;

		internal readonly List<Component> m_components = new List<Component>();
		readonly Transform m_transform;
		bool m_active = true;
		internal bool m_placeholder, m_keep;

		public GameObject(string name)
		{
			this.name = name;
			// UI 와 스프라이트 모두 RectTransform 을 가진다
			m_transform = new RectTransform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			s_all.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		#region 활성화
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value)
				return;
			bool was = activeInHierarchy;
			m_active = value;
			if (was != activeInHierarchy)
				Propagate(!was);
		}

		// 계층 활성 변화를 자신과 (스스로 활성인) 자식들에 알린다
		internal void Propagate(bool on)
		{
			// 자식이 Awake/OnEnable 중에 켜졌으면 그때 이미 알렸다 (OnEnable 은 한 번)
			Transform[] children = m_transform.m_children.Where(t => t.gameObject.m_active).ToArray();
			foreach (Component c in m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
					b.Activate(on);
			}
			foreach (Transform child in children)
				if (child.gameObject.m_active)
					child.gameObject.Propagate(on);
		}

		internal static void Awaken(MonoBehaviour b)
		{
			// Unity's AddComponent runs Awake at once. This stub instead queues a component woken
			// while s_filling is above zero and activates it later, in ascending transform Depth.
			if (s_filling > 0)
			{
				s_deferred.Add(b);
				return;
			}
			b.m_awoken = true;
			b.Call("Awake");
		}

		static void FlushDeferred()
		{
			while (s_deferred.Count > 0)
			{
				List<MonoBehaviour> list = s_deferred.OrderBy(b => b.transform.Depth).ToList();
				s_deferred.Clear();
				foreach (MonoBehaviour b in list)
					b.Activate(true);
			}
		}
		#endregion

		#region 컴포넌트
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (Find(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Component c = Attach(type);
			s_filling++;
			try { SceneData.Fill(c, this, new List<Type>()); }
			finally { s_filling--; }
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
				b.Activate(true);
			if (s_filling == 0)
				FlushDeferred();
			return c;
		}

		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		internal Component Find(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		// 프리팹 자리표시는 찾는 컴포넌트가 없으면 붙인다
		Component AddIfPlaceholder(Type type)
		{
			bool can = m_placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
				&& type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
			return can ? AddComponent(type) : null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		/// <summary>
		/// On a placeholder object, a missing component is created and attached; Unity would return
		/// null.
		/// </summary>
		public Component GetComponent(Type type) { return Find(type) ?? AddIfPlaceholder(type); }

		internal void Collect(Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c))
					into.Add(c);
			foreach (Transform child in m_transform.m_children)
				child.gameObject.Collect(type, includeInactive, into);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = new List<Component>();
			// On a placeholder, inactive children are searched as well, whatever includeInactive
			// says.
			Collect(typeof(T), includeInactive || m_placeholder, list);
			return (T)(object)(list.Count > 0 ? list[0] : AddIfPlaceholder(typeof(T)));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(typeof(T), includeInactive, list);
			return list.Cast<T>().ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				Component c = t.gameObject.Find(typeof(T));
				if (c != null)
					return (T)(object)c;
			}
			return default(T);
		}
		#endregion

		#region Find / SendMessage
		// 활성 객체 중 이름 (또는 "a/b" 경로) 으로
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in s_all)
				if (go.activeInHierarchy && go.Matches(parts, parts.Length - 1, name.StartsWith("/")))
					return go;
			return null;
		}

		bool Matches(string[] parts, int i, bool rooted)
		{
			if (name != parts[i])
				return false;
			Transform p = m_transform.m_parent;
			if (i == 0)
				return !rooted || p == null;
			return p != null && p.gameObject.Matches(parts, i - 1, rooted);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Receive(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = m_transform; t != null; t = t.m_parent)
				any |= t.gameObject.Receive(methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		bool Receive(string methodName, object value)
		{
			bool any = false;
			if (activeInHierarchy)
				foreach (Component c in m_components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.m_destroyed)
						any |= b.Receive(methodName, value);
				}
			return any;
		}
		#endregion

		internal override void DestroyNow()
		{
			if (m_destroyed)
				return;
			if (activeInHierarchy)
			{
				m_active = false;
				Propagate(false);
			}
			foreach (Transform child in m_transform.m_children.ToArray())
				child.gameObject.DestroyNow();
			foreach (Component c in m_components.ToArray())
				c.DestroyNow();
			m_transform.Detach();
			m_transform.m_destroyed = true;
			s_all.Remove(this);
			m_destroyed = true;
		}
	}
}
