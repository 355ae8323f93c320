/*
 * Floats a Text upward at m_speed units per second and fades it to transparent over the second
 * half of m_timeout seconds. After that it destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SYVIRIO
{
	public class MovingTextContentsUI : MonoBehaviour {
		public Color Color { get; set; }

		[SerializeField]
		private float m_speed = 1.0f;
		[SerializeField]
		private float m_timeout = 1.0f;

		public float Speed { set { m_speed = value; } }
		public float Timeout { set { m_timeout = value; } }


		private Text m_text;

		private float m_elapsed;

		void Awake () {
			m_text = GetComponent<Text> ();
		}

		void Update () {
			m_elapsed += Time.deltaTime;

			var prev = m_text.color;
			var next = new Color (0, 0, 0, 0);

			var top = transform.localPosition + Vector3.up * m_timeout * m_speed;
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, top, Time.deltaTime * m_speed);

			// Color.Lerp clamps t, so nothing fades until half the timeout. With a timeout of 1,
			// at 0.75s t is 0.25, applied each frame from the current color.
			m_text.color = Color.Lerp (prev, next, (m_elapsed / m_timeout) - 0.5f);

			if (m_timeout < m_elapsed) {
				Destroy (gameObject);
			}
		}
	}

}
