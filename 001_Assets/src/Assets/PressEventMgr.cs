/*
 * Turns a held press into repeat triggers: once a press from OnDown has lasted one second, each
 * Update raises IsPressing every frame, or every 0.1 s with auto-press on, until OnUp.
 */
using UnityEngine;

[System.Serializable]
public class PressEventMgr
{
    private bool m_pressing;
    private float m_pressedTime;
    private float m_pressTimeout;
    private bool m_isPressing;
    [SerializeField]
    private bool m_isAutoPress;

    public void Update()
    {
        // Cleared every call, so IsPressing is true only for the frame that set it.
        m_isPressing = false;
        if (m_pressing && Time.time > m_pressedTime)
        {
            if (m_isAutoPress)
            {
                if (Time.time > m_pressTimeout)
                {
                    m_pressTimeout = Time.time + 0.1f;
                    m_isPressing = true;
                }
            }
            else
            {
                m_isPressing = true;
            }
        }
    }
    public void OnDown()
    {
        m_pressing = true;
        m_pressedTime = Time.time + 1;
    }
    public void OnUp()
    {
        m_pressing = false;
    }
    public bool IsPressing { get { return m_isPressing; } }
}
