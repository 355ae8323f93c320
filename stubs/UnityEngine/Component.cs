// Stand-in for Unity's Component, Behaviour and MonoBehaviour: life-cycle messages by reflection, SendMessage, coroutines
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			m_gameObject.SendMessageUpwards(methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_gameObject.SendMessageUpwards(methodName, null, options); }

		internal override void DestroyNow()
		{
			m_gameObject.m_components.Remove(this);
			m_destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.m_awoken && gameObject.activeInHierarchy)
					b.Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		internal bool m_awoken, m_started;

		#region 메시지
		// Awake, Start, Update, OnEnable ... (private 포함, 기반 클래스까지)
		internal void Call(string message, params object[] args)
		{
			var key = new KeyValuePair<Type, string>(GetType(), message);
			MethodInfo m;
			if (!s_messages.TryGetValue(key, out m))
			{
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(Methods))
						if (mi.Name == message && mi.GetParameters().Length <= args.Length)
							m = mi;
				s_messages[key] = m;
			}
			if (m != null)
				Invoke(m, m.GetParameters().Length == 0 ? null : args);
		}

		void Invoke(MethodInfo m, object[] args)
		{
			// An exception thrown by a message goes to the error stream and is swallowed, so later
			// behaviours still run. Unity logs it to its console instead.
			try { m.Invoke(this, args); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
		}

		// SendMessage: 인자의 실제 타입에 가장 잘 맞는 오버로드
		internal bool Receive(string methodName, object value)
		{
			MethodInfo best = null;
			int bestScore = 0;
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Methods))
				{
					if (m.Name != methodName)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					int score = 0;
					if (ps.Length == 0)
						score = value == null ? 100 : 1;
					else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
						score = 2 + Depth(ps[0].ParameterType);
					if (score > bestScore)
					{
						best = m;
						bestScore = score;
					}
				}
			if (best == null)
				return false;
			Invoke(best, best.GetParameters().Length == 0 ? null : new object[] { value });
			return true;
		}

		static int Depth(Type t)
		{
			int d = 0;
			for (; t != null; t = t.BaseType)
				d++;
			return d;
		}

		internal void Activate(bool on)
		{
			if (m_destroyed || gameObject.activeInHierarchy != on)
				return;
			if (on)
			{
				if (!m_awoken)
					GameObject.Awaken(this);
				if (m_awoken && m_enabled)
					Call("OnEnable");
			}
			else
			{
				if (m_awoken && m_enabled)
					Call("OnDisable");
				StopAllCoroutines();
			}
		}

		internal override void DestroyNow()
		{
			if (m_awoken)
			{
				if (m_enabled && gameObject.activeInHierarchy)
					Call("OnDisable");
				Call("OnDestroy");
			}
			StopAllCoroutines();
			base.DestroyNow();
		}
		#endregion

		#region 코루틴
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			if (c.Step())
				Coroutine.s_running.Add(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Coroutine.s_running)
				if (c.m_owner == this)
					c.m_done = true;
		}
		#endregion
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// Unity 처럼 IEnumerator: keepWaiting 동안 매 프레임 기다린다
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> s_running = new List<Coroutine>();
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal readonly MonoBehaviour m_owner;
		internal bool m_done;
		object m_wait;
		float m_until;
		int m_frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}

		// 다음 기다림까지 실행 (중첩 IEnumerator 는 끝까지 먼저); 아직 남았으면 true
		internal bool Step()
		{
			while (m_stack.Count > 0 && !m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					break;
				}
				if (!more)
				{
					m_stack.Pop();
					continue;
				}
				m_wait = top.Current;
				if (m_wait is IEnumerator)
				{
					m_stack.Push((IEnumerator)m_wait);
					continue;
				}
				m_frame = Time.frameCount;
				if (m_wait is WaitForSeconds)
					m_until = Time.time + ((WaitForSeconds)m_wait).m_seconds;
				return true;
			}
			m_done = true;
			return false;
		}

		bool Ready(bool endOfFrame)
		{
			if (m_wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || m_frame == Time.frameCount)
				return false;
			if (m_wait is WaitForSeconds)
				return Time.time >= m_until;
			if (m_wait is Coroutine)
				return ((Coroutine)m_wait).m_done;
			if (m_wait is AsyncOperation)
				return ((AsyncOperation)m_wait).isDone;
			return true;
		}

		// 프레임의 코루틴 단계 (Update 뒤, 또는 프레임 끝)
		internal static void RunAll(bool endOfFrame)
		{
			foreach (Coroutine c in s_running.ToArray())
			{
				if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy)
					c.m_done = true;
				if (!c.m_done && c.Ready(endOfFrame))
					c.Step();
			}
			s_running.RemoveAll(c => c.m_done);
		}
	}
}
