/*
 * Slides a group of bars in and out and hides them automatically. As a plain serializable class,
 * its Update runs only when an owner calls it. Setting Show slides every bar to that state and
 * restarts the timer, and shown bars slide out after m_sleepTime seconds of unpaused time.
 */
using UnityEngine;
using SYVIRIO;

/**
 * 자동 슬라이딩 도구
 * */
[System.Serializable]
public class AutoSlidingBar
{
    [SerializeField] private SYVIRIO.SlidingBar[] m_slidingBars;            // 슬라이딩바 배열
    private float m_elapsedTime;                // 누적 시간
    [SerializeField] private float m_sleepTime = 10.0f;                 // 보이기, 자동 감추기 딜레이
    private bool m_show = true;                 // 보이기

    public void Update()
    {
        if (Singleton<GameMgr>.Instance.PauseAll)
        {
            return;
        }

        if (m_show)
        {
            m_elapsedTime += Time.deltaTime;
            // m_show stays true after the delay, so Slide(false) repeats every frame until Show is
            // set again.
            if (m_elapsedTime >= m_sleepTime)
            {
                foreach (var entry in m_slidingBars)
                {
                    entry.Slide(false);
                }
            }
        }
    }

    public bool Show
    {
        set
        {
            m_show = value;
            m_elapsedTime = 0;
            foreach (var entry in m_slidingBars)
            {
                entry.Slide(m_show);
            }
        }
    }
}
