/*
 * Drives a fill-image gauge and its label from a value and a maximum. The fill eases toward the
 * value's share each frame, and the label is reformatted in the chosen TextStyle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SYVIRIO
{
	public class GuageBar : MonoBehaviour {
		public enum TextStyle
		{
			Nothing,
			V_Slash_M,
			V_Percent,
			V_Percent2,
			V_Only
		}

		[SerializeField]
		private Image m_backImage;
		[SerializeField]
		private Image m_frontImage;
		[SerializeField]
		private Text m_text;
		[SerializeField]
		private TextStyle m_textStyle;

		private float m_value;
		private float m_maxValue = 1.0f;

		void OnEnable () {
			// Snaps the fill on enable so the bar does not animate in from an old amount.
			m_frontImage.fillAmount = m_value / m_maxValue;
		}

		void Update () {
			// The fill moves at most 1.0 per second, so an empty-to-full sweep takes one second.
			m_frontImage.fillAmount = Mathf.MoveTowards (m_frontImage.fillAmount, m_value / m_maxValue, Time.deltaTime);

			switch (m_textStyle) {
			case TextStyle.Nothing:
				break;
			case TextStyle.V_Only:
				m_text.text = string.Format ("{0:0}", m_value);
				break;

			case TextStyle.V_Percent:
				// With value 3 and max 4 this gives "75%", while V_Percent2 gives "75.00%" and
				// V_Slash_M gives "3/4".
				m_text.text = string.Format ("{0:0}%", m_value / m_maxValue * 100.0f);
				break;

			case TextStyle.V_Percent2:
				m_text.text = string.Format ("{0:0.00}%", m_value / m_maxValue * 100.0f);
				break;

			case TextStyle.V_Slash_M:
				m_text.text = string.Format ("{0}/{1}", m_value, m_maxValue);
				break;
			}
		}

		public float MaxValue {
			get { return m_maxValue; }
			set { m_maxValue = value; }
		}

		public float Value {
			get { return m_value; }
			set { m_value = value; }
		}

		/// <summary>
		/// A label set here is rewritten on the next frame unless the style is Nothing.
		/// </summary>
		public string Lable {
			set { m_text.text = value; }
		}

		public Image FrontImage {
			get { return m_frontImage; }
		}
	}

}
