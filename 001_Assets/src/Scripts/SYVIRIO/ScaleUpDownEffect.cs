/*
 * Pulses the object: it scales from its Awake scale up to m_scaleUp times that over m_timeOut
 * seconds, holds for m_delayStopTime, then snaps back. With autoPlay it restarts; otherwise the
 * component disables itself until Play is called.
 */
using UnityEngine;

namespace SYVIRIO
{
	public class ScaleUpDownEffect : MonoBehaviour {
		[SerializeField]
		private float m_scaleUp = 1.1f;

		[SerializeField]
		private float m_timeOut = 0.2f;

		[SerializeField]
		private float m_delayStopTime;

		[SerializeField]
		private bool m_autoPlay;

		private Vector3 m_oriScale;
		private Vector3 m_goalScale;

		private float m_elapsedTime;

		private bool m_canPlay;

		void Awake () {
			// The goal is relative to the scale at Awake, so later Play calls always pulse from
			// that baseline.
			m_oriScale = transform.localScale;
			m_goalScale = m_oriScale * m_scaleUp;

			if (true == m_autoPlay) {
				Play ();
			}
		}

		// Update is called once per frame
		void Update () {
			if (false == m_canPlay) {
				return;
			}

			m_elapsedTime += Time.deltaTime;
			if (m_timeOut <= m_elapsedTime) {
				// With a timeout of 0.2 and a delay of 0.5, growth runs from 0 to 0.2 s. The last
				// lerped scale is held until 0.7 s, then reset.
				if (m_elapsedTime >= m_timeOut + m_delayStopTime) {
					transform.localScale = m_oriScale;

					if (m_autoPlay) {
						Play ();
					} else {
						Stop ();	
					}
				}
			} else {

				transform.localScale = Vector3.Lerp (m_oriScale, m_goalScale, m_elapsedTime * (1.0f / m_timeOut));
			}

		}

		public void Play()
		{
			m_elapsedTime = 0;
			// Enabling is needed because Stop disables the component, which stops Update from
			// running.
			this.enabled = true;
			m_canPlay = true;
		}

		private void Stop()
		{
			this.enabled = false;
			m_canPlay = false;
		}
	}
}
