using UnityEngine;

// 물 표현: 용수철로 이어진 수면 기둥들. 수면 높이를 알려주고, 충격을 받으면 출렁이며 물보라를 튀긴다 (world 좌표)
public class Water : MonoBehaviour
{
    [SerializeField]
    private float m_width = 20.0f;          // 수면 폭, transform 위치가 가운데
    [SerializeField]
    private int m_columnCount = 40;
    [SerializeField]
    private float m_spring = 0.02f;
    [SerializeField]
    private float m_damping = 0.04f;
    [SerializeField]
    private float m_spread = 0.05f;         // 이웃 기둥으로 번지는 정도
    [SerializeField]
    private ParticleSystem m_splashParticle;

    private float[] m_heights;
    private float[] m_velocities;

    void Awake()
    {
        m_heights = new float[m_columnCount];
        m_velocities = new float[m_columnCount];
    }

    void Update()
    {
        for (int i = 0; i < m_columnCount; i++)
        {
            m_velocities[i] -= m_spring * m_heights[i] + m_damping * m_velocities[i];
            m_heights[i] += m_velocities[i];
        }
        for (int i = 1; i < m_columnCount; i++)
        {
            float d = m_spread * (m_heights[i] - m_heights[i - 1]);
            m_velocities[i - 1] += d;
            m_velocities[i] -= d;
        }
    }

    int Column(float x)
    {
        int i = (int)((x - transform.position.x) / m_width * (m_columnCount - 1) + (m_columnCount - 1) / 2.0f + 0.5f);
        return Mathf.Clamp(i, 0, m_columnCount - 1);
    }

    // x 위치의 수면 높이
    public float TopPosition(float x)
    {
        return transform.position.y + m_heights[Column(x)];
    }

    // x 위치에 충격: velocity가 음수면 아래로 꺼진다
    public void Splash(float x, float velocity)
    {
        m_velocities[Column(x)] += velocity;
        m_splashParticle.transform.position = new Vector3(x, TopPosition(x), 0);
        m_splashParticle.Play();
    }
}
