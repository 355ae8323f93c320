/*
 * Drifts a fish image about its local origin: each frame it eases toward a random target inside
 * m_distanceLimit, and now and then picks a new target and speed and may turn to face the other
 * way.
 */
using UnityEngine;
using UnityEngine.UI;

using SYVIRIO;

namespace StartScene
{
    public class GachaFish : MonoBehaviour
    {
        [SerializeField]
        private Image m_fishImage;
        [SerializeField]
        private Vector2 m_distanceLimit;
        [SerializeField]
        private float[] m_speeds;
        [SerializeField]
        private int[] m_randoms;

        private float m_elapsedTime;
        private float m_distanceA = 30;
        private float m_distanceB = 30;
        private float m_speed = 1;

        private void Awake()
        {
            RandomParam();
        }

        private void RandomParam()
        {
            m_distanceA = Random.Range(-m_distanceLimit.x, m_distanceLimit.x);
            m_distanceB = Random.Range(-m_distanceLimit.y, m_distanceLimit.y);
            m_speed = Random.Range(m_speeds[0], m_speeds[1]);
        }

        private void Update()
        {
            m_elapsedTime = 0;
            // Integer Random.Range excludes its max, so m_randoms {1, 100} gives a 1 in 100 chance
            // per frame.
            if (Random.Range(0, m_randoms[1]) < m_randoms[0])
            {
                RandomParam();
                // Integer Range(-1, 1) returns -1 or 0, so the y angle is -180 or 0.
                transform.localEulerAngles = new Vector3(0, Random.Range(-1, 1) * 180, 0);
            }

            // Covers deltaTime times speed of the remaining gap each frame, so the fish slows as
            // it nears the target.
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(m_distanceA, m_distanceB), Time.deltaTime * m_speed);
        }

        public Sprite FishSprite
        {
            set
            {
                m_fishImage.sprite = value;
            }
        }
    }
}
