/*
 * Waits for enough adult fish, then explains how to gain new ones and switches to the shop tab.
 * CoCheck counts fishes whose Age is exactly 1 once a second. When the count reaches m_adultCount,
 * it pauses the game and speaks m_texts. OnFinishSpeech unpauses, makes the shop tab active and
 * sends OnFinishUI upward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SYVIRIO;

public class HowToGainNewFishUI : MonoBehaviour
{
    [SerializeField]
    private TabManager m_bottomTabManager;
    [SerializeField]
    private Tab m_shopTab;

    [SerializeField]
    private SpeechBox m_speechBox;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts;

    /// <summary>
    /// Minimum number of fishes with Age exactly 1. With the default of 1, the first such fish ends
    /// the wait.
    /// </summary>
    [SerializeField]
    private int m_adultCount = 1;

    private void OnEnable()
    {
        StartCoroutine(CoCheck());
    }

    IEnumerator CoCheck()
    {
        while (true)
        {
            // The count restarts on every pass, so fish that stop having Age 1 no longer count.
            int adultCount = 0;
            foreach (var item in GameMgr.Instance.TankUI.Fishes)
            {
                if (item.Age == 1)
                {
                    ++adultCount;
                }
            }
            if(adultCount >= m_adultCount)
            {
                break;
            }
            yield return new WaitForSeconds(1.0f);
        }

        GameMgr.Instance.PauseAll = true;
        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts));
    }

    private void OnFinishSpeech()
    {
        GameMgr.Instance.PauseAll = false;

        m_bottomTabManager.SetActiveTab(m_shopTab);

        SendMessageUpwards("OnFinishUI", this);
    }

    public void OnClick()
    {
        m_speechBox.SpeechToTheEndOfPage();
    }
}
