/*
 * Types out one page at a time at m_charsPerSecond; Update grows a fractional character count and
 * shows that prefix of the page. OnClickNext first completes a page that is still typing, and only
 * then moves on. Passing the last page clears m_pages and sends OnFinishSpeech upward; after that
 * every method returns early until StartSpeech is called again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 말풍선: 문장을 한 페이지씩 글자가 찍히듯 보이고, 마지막 페이지가 넘어가면 OnFinishSpeech를 위로 보낸다
public class SpeechBox : MonoBehaviour
{
    [SerializeField]
    private Text m_text;
    [SerializeField]
    private float m_charsPerSecond = 30f;

    private IList<string> m_pages;
    private int m_page;
    /// <summary>
    /// This is a float so that slow rates build up across frames: at 30 chars/s and 1/60 s frames
    /// it gains 0.5 per frame, so one new character appears every other frame.
    /// </summary>
    private float m_shownChars;

    public void StartSpeech(IList<string> pages)
    {
        m_pages = pages;
        m_page = 0;
        m_shownChars = 0;
        m_text.text = string.Empty;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (m_pages == null || m_page >= m_pages.Count || m_shownChars >= m_pages[m_page].Length)
            return;

        m_shownChars = Mathf.Min(m_pages[m_page].Length, m_shownChars + Time.deltaTime * m_charsPerSecond);
        m_text.text = m_pages[m_page].Substring(0, (int)m_shownChars);
    }

    // 지금 페이지를 끝까지 보인다
    public void SpeechToTheEndOfPage()
    {
        if (m_pages == null || m_page >= m_pages.Count)
            return;

        m_shownChars = m_pages[m_page].Length;
        m_text.text = m_pages[m_page];
    }

    // 다음 페이지로 (찍히는 중이면 먼저 끝까지 보인다)
    public void OnClickNext()
    {
        if (m_pages == null)
            return;

        if (m_page < m_pages.Count && m_shownChars < m_pages[m_page].Length)
        {
            SpeechToTheEndOfPage();
            return;
        }

        m_page++;
        m_shownChars = 0;
        m_text.text = string.Empty;
        if (m_page >= m_pages.Count)
        {
            // Clearing the pages makes Update, SpeechToTheEndOfPage and OnClickNext return early,
            // so the finish message is sent only once.
            m_pages = null;
            SendMessageUpwards("OnFinishSpeech");
        }
    }
}
