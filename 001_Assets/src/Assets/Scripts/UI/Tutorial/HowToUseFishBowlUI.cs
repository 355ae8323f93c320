/*
 * Speaks m_texts on enable. The first finished speech hides the box and starts CoCheckFishBowl,
 * which waits every frame until the fish bowl object is inactive and then speaks m_texts2. The
 * next finished speech hides the box and sends OnFinishUI to this object and its ancestors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SYVIRIO;

public class HowToUseFishBowlUI : MonoBehaviour
{
    [SerializeField]
    private FishBowl m_fishBowl;

    [SerializeField]
    private SpeechBox m_speechBox;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts2;

    private int m_step;

    private void OnEnable()
    {
        // Reset on every enable, so the two-step sequence starts over.
        m_step = 0;
        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts));
    }

    private void OnFinishSpeech()
    {
        ++m_step;
        if (m_step == 1)
        {
            m_speechBox.gameObject.SetActive(false);
            StartCoroutine(CoCheckFishBowl());
        }
        else
        {
            m_speechBox.gameObject.SetActive(false);
            SendMessageUpwards("OnFinishUI", this);
        }
    }

    public void OnClick()
    {
        m_speechBox.SpeechToTheEndOfPage();
    }

    IEnumerator CoCheckFishBowl()
    {
        // If the bowl is already inactive when the coroutine starts, m_texts2 is spoken at once.
        while (m_fishBowl.gameObject.activeSelf)
        {
            yield return null;
        }

        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts2));
    }
}
