/*
 * Each assignment to Value spawns a copy of m_prefab under this object with the given string. The
 * copy takes its font, size, style, alignment and colour from the template Text on this object,
 * which Awake reads. Speed and timeout are handed to the copy's MovingTextContentsUI, which drives
 * it from then on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SYVIRIO
{
	public class MovingText : MonoBehaviour {
		public Color Color { get; private set; }

		private Text m_templateText;

		[SerializeField]
		private Transform m_startPivot;
		[SerializeField]
		private GameObject m_prefab;
		[SerializeField]
		private float m_speed = 30.0f;
		[SerializeField]
		private float m_timeout = 1.0f;

		void Awake () {
			m_templateText = GetComponent<Text> ();

			Color = m_templateText.color;
		}

		/// <summary>
		/// The property is write-only, and every assignment creates a new object, so repeated
		/// values stack as separate texts.
		/// </summary>
		public string Value {
			set { 
				GameObject obj = Instantiate (m_prefab);
				obj.transform.SetParent (transform);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;

				// Set rect
				RectTransform rectTransform = obj.GetComponent<RectTransform> ();
				// Zero offsets make the rect match its anchor area exactly.
				rectTransform.offsetMin = Vector2.zero;
				rectTransform.offsetMax = Vector2.zero;

				Text text = obj.GetComponent<Text> ();
				text.text = value;
				// This overrides the zero position set above, so the text starts at m_startPivot.
				text.transform.localPosition = m_startPivot.localPosition;
				text.color = Color;
				text.font = m_templateText.font;
				text.fontSize = m_templateText.fontSize;
				text.fontStyle = m_templateText.fontStyle;
				text.alignment = m_templateText.alignment;

				// The prefab must carry RectTransform, Text and MovingTextContentsUI, or these
				// lookups return null.
				MovingTextContentsUI movingTextContentsUI = obj.GetComponent<MovingTextContentsUI> ();
				movingTextContentsUI.Speed = m_speed;
				movingTextContentsUI.Timeout = m_timeout;
			}
		}

	}

}
