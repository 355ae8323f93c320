// Stand-in for Unity's UI and renderer components (UnityEngine.UI Text/Image/Button/Toggle/ScrollRect, SpriteRenderer, AudioSource, ParticleSystem, Animation): state only, nothing is drawn or played
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Font : Object
	{
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		// 소리는 내지 않는다
		public void Play() { }
	}

	public sealed class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play only sets isPlaying, and it stays true until Stop. In Unity, isPlaying turns false
		/// once a non-looping system has finished.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class Animation : Behaviour
	{
		// 재생할 클립이 없으므로 곧 끝난다
		public bool Play(string animation) { return true; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
	}

	public class Text : Graphic
	{
		public string text { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool m_IsOn;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		// 값이 바뀌면 onValueChanged 를 부른다 (Unity 처럼)
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (interactable && enabled && gameObject.activeInHierarchy)
				isOn = !isOn;
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		[SerializeField] RectTransform m_Content;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
	}
}
