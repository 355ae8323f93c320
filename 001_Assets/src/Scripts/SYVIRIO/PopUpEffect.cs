/*
 * Each time the object is enabled, grows it from m_minScale to m_maxScale over m_timeOut seconds.
 */
using UnityEngine;

namespace SYVIRIO
{
	public class PopUpEffect : MonoBehaviour
	{
		[SerializeField]
		private float m_minScale = 0.5f;
		[SerializeField]
		private float m_maxScale = 1.0f;
		[SerializeField]
		private float m_timeOut = 0.2f;

		private float m_elapsedTime;

		void OnEnable()
		{
			m_elapsedTime = 0;
			transform.localScale = Vector3.one * m_minScale;
		}

		void Update () {
			m_elapsedTime += Time.deltaTime;
			// Lerp clamps t to 1, so the scale holds at max after the timeout. Halfway, at 0.1 s
			// of 0.2, the scale is 0.75.
			transform.localScale = Vector3.Lerp (Vector3.one * m_minScale, Vector3.one * m_maxScale, m_elapsedTime * (1.0f / m_timeOut));
		}
	}
}
