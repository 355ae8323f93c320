/*
 * Eases the element each frame toward its shown position, or toward that position plus
 * m_hideOffset.
 */
using UnityEngine;

namespace SYVIRIO
{
	// 보이기/감추기 위치 사이를 미끄러지는 막대
	public class SlidingBar : MonoBehaviour
	{
		[SerializeField]
		private Vector3 m_hideOffset = new Vector3(0, -300, 0);	// 보이는 위치에서 감춘 위치까지
		[SerializeField]
		private float m_speed = 10.0f;

		private bool m_hasShowPosition;
		private Vector3 m_showPosition;
		private bool m_show = true;

		Vector3 Goal {
			get {
				// The shown position is captured from the first read of Goal, so the element must
				// sit at its shown spot when Update or SetStartPosition first runs.
				if (!m_hasShowPosition) {
					m_showPosition = transform.localPosition;
					m_hasShowPosition = true;
				}
				return m_show ? m_showPosition : m_showPosition + m_hideOffset;
			}
		}

		void Update()
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, Goal, Time.deltaTime * m_speed);
		}

		public void Slide(bool show)
		{
			m_show = show;
		}

		public void SetStartPosition(bool show)
		{
			m_show = show;
			transform.localPosition = Goal;
		}
	}
}
