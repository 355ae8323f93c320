// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.EventSystems (pointer handlers the host calls, PointerEventData)
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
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
