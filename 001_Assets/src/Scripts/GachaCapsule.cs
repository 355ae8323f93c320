/*
 * Capsule that drifts toward random points inside ±m_distanceLimit, or flies to FollowingTarget
 * when one is set, and carries a typed reward payload set through SetContents. MoveStop freezes
 * it.
 */
using UnityEngine;
using SYVIRIO;

public class GachaCapsule : MonoBehaviour {
	public enum Type {
		Nothing,
		Fish, 
		Plant,
		Decoration,
		BreederFame,
		Gold,
		Food,
		Heart,
	}

	[SerializeField]
	private ImageAnimator m_imageAnimator; 

	[SerializeField]
	private Vector2 m_distanceLimit;

	[SerializeField]
	private float[] m_speeds;

	[SerializeField]
	private int[] m_randoms;
		
	private float m_elapsedTime;
	private float m_distanceA = 20f;
	private float m_distanceB = 20f;
	private float m_speed = 1f;

	public ImageAnimator ImageAnimator {
		get { return m_imageAnimator; }
	}

	private void Awake() {
		RandomParam();
	}

	private void RandomParam() {
		m_distanceA = Random.Range(-m_distanceLimit.x, m_distanceLimit.x);
		m_distanceB = Random.Range(-m_distanceLimit.y, m_distanceLimit.y);
		m_speed = Random.Range(m_speeds[0], m_speeds[1]);
	}

	private void Update() {
		if (MoveStop) return;

		if (FollowingTarget != null) {
			// The fraction grows by 2 per second, so Slerp lands on the target after half a
			// second; it resets once the target is cleared.
			m_elapsedTime += Time.deltaTime * 2f;
			transform.position = Vector3.Slerp(transform.position, FollowingTarget.position, m_elapsedTime);
		} else {
			m_elapsedTime = 0f;
			// Chance per frame is m_randoms[0] / m_randoms[1]; with {1, 100} a new point is picked
			// in 1% of frames.
			if (Random.Range(0, m_randoms[1]) < m_randoms[0]) {
				RandomParam();
				// The int Random.Range(-1, 1) yields -1 or 0, so the capsule faces -180 or 0
				// degrees on y.
				transform.localEulerAngles = new Vector3(0, Random.Range(-1, 1) * 180, 0);
			}
			transform.localPosition = Vector3.Slerp(transform.localPosition, new Vector3(m_distanceA, m_distanceB, 0), Time.deltaTime * m_speed );
		}
	}

	public void SetContents(Type type, object obj) {
		ContentsType = type;
		Contents = obj;
	}

	public Type ContentsType {
		get;
		private set;
	}

	public object Contents {
		get;
		private set;
	} 

	public Vector2 DistanceLimit {
		set { 
			m_distanceLimit = value;
		}
	}

	public Transform FollowingTarget {
		get;
		set;
	}

	public bool MoveStop {
		get;
		set;
	}
}
