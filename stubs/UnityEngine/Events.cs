// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.EventSystems (pointer handlers the host calls, PointerEventData)
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		// 씬에 저장된 호출 (대상, 메서드 이름): Instantiate 는 이것만 복제본 쪽으로 옮긴다
		internal readonly List<KeyValuePair<Object, string>> m_persistentCalls = new List<KeyValuePair<Object, string>>();

		// host only: what the editor's UnityEventTools.AddPersistentListener leaves in a scene
		public void AddPersistentListener(Object target, string methodName)
		{
			m_persistentCalls.Add(new KeyValuePair<Object, string>(target, methodName));
		}

		protected void InvokePersistent(object[] args)
		{
			foreach (KeyValuePair<Object, string> call in m_persistentCalls.ToArray())
				if (call.Key != null)
					call.Key.GetType().GetMethod(call.Value).Invoke(call.Key, args);
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); }
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_calls.Add(call); }
		public void Invoke()
		{
			foreach (UnityAction call in m_calls.ToArray())
				call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	// host 가 만들어 핸들러에 넘긴다 (화면 픽셀 좌표)
	public class PointerEventData
	{
		public Vector2 position { get; set; }
	}
}
