/*
 * Produces a looping color that other components read through ResultColor. It cycles through four
 * phases of 1/m_speed seconds each: hold the start color, blend start to end, hold, then blend end
 * back to start.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour
{
    [SerializeField]
    protected UnityEngine.Color m_startColor;
    [SerializeField]
    Color m_endColor;
    Color m_resultColor;
    [SerializeField]
    float m_speed = 1;
    float m_elapsedTime;

    enum Stage
    {
        IN_ENTER,
        IN,
        OUT_ENTER,
        OUT
    }
    Stage m_stage = Stage.IN_ENTER;
	// Use this for initialization
	protected void Awake ()
    {
        m_resultColor = m_startColor;
	}

	// Update is called once per frame
	protected void Update ()
    {
        m_elapsedTime += Time.deltaTime;
        switch (m_stage)
        {
            case Stage.IN:
                // Lerp clamps t, so with m_speed 2 the blend is complete at 0.5 s, and the frame
                // that reaches it lands exactly on the end color before the stage advances.
                m_resultColor = Color.Lerp(m_startColor, m_endColor, m_elapsedTime * m_speed);
                break;
            case Stage.OUT:
                m_resultColor = Color.Lerp(m_endColor, m_startColor, m_elapsedTime * m_speed);
                break;
        }
        // Any time past the boundary is dropped when the timer resets to zero.
        if (m_elapsedTime >= 1.0f / m_speed)
        {
            m_elapsedTime = 0.0f;
            switch (m_stage)
            {
                case Stage.IN_ENTER:
                    m_stage = Stage.IN;
                    break;
                case Stage.IN:
                    m_stage = Stage.OUT_ENTER;
                    break;
                case Stage.OUT_ENTER:
                    m_stage = Stage.OUT;
                    break;
                case Stage.OUT:
                    m_stage = Stage.IN_ENTER;
                    break;
            }
        }
    }

    public Color ResultColor
    {
        get
        {
            return m_resultColor;
        }
    }
}
