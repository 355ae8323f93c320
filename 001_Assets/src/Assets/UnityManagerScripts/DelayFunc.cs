/*
 * Runs an action once after a delay, advanced by calling Update each frame.
 */
using UnityEngine;
using SYVIRIO;

public class DelayFunc
{
    private System.Action m_func;

    private float m_delay;

    private float m_elapsedTime;

    public DelayFunc(System.Action func, float delay)
    {
        m_func = func;
        m_delay = delay;
        m_elapsedTime = 0f;
    }

    public bool Update()
    {
        m_elapsedTime += Time.deltaTime;

        if (m_elapsedTime >= m_delay)
        {
            m_func();
            // False signals the caller to stop updating; further calls would run the action again.
            return false;
        }

        return true;
    }
}
