/*
 * Teaches the lab tab. The coroutine waits every frame until the tank reports CanFoodLab, then
 * after one second speaks m_texts and points an arrow at the lab tab button. Once the lab tab is
 * active, it waits for the tab's contents to open and then close, polling every half second, and
 * speaks m_texts2. The first finished speech hides the box and activates the lab tab object; any
 * later one sends OnFinishUI upward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SYVIRIO;

public class HowToUseFishLabUI : MonoBehaviour
{
    [SerializeField]
    private TabManager m_bottomTabManager;
    [SerializeField]
    private Tab m_labTab;

    [SerializeField]
    private GameObject m_arrowPrefab;
    [SerializeField]
    private SpeechBox m_speechBox;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts2;

    private int m_step;

    private void OnEnable()
    {
        m_step = 0;
        StartCoroutine(CoCheckFishLab());
    }

    IEnumerator CoCheckFishLab()
    {
        while (false == GameMgr.Instance.TankUI.CanFoodLab)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts));

        // The arrow is created right after m_texts starts, so it shows while the speech is still
        // on screen.
        var arrowObj = Instantiate(m_arrowPrefab);
        arrowObj.transform.SetParent(m_labTab.transform.Find("Button").transform);
        arrowObj.transform.localPosition = new Vector3(0, 50, 0);
        arrowObj.transform.localScale = Vector3.one;

        while (m_bottomTabManager.CurActiveTab != m_labTab)
        {
            yield return null;
        }

        Destroy(arrowObj);

        // Two waits in a row: first until the contents open, then until they close. Since both
        // poll every half second, an open-and-close shorter than that can be missed.
        while (false == m_labTab.Contents.activeSelf)
        {
            yield return new WaitForSeconds(0.5f);
        }

        while (m_labTab.Contents.activeSelf)
        {
            yield return new WaitForSeconds(0.5f);
        }

        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts2));
    }

    private void OnFinishSpeech()
    {
        ++m_step;
        if (m_step == 1)
        {
            m_speechBox.gameObject.SetActive(false);
            m_labTab.gameObject.SetActive(true);
        }
        else
        {
            SendMessageUpwards("OnFinishUI", this);
        }
    }

    public void OnClick()
    {
        m_speechBox.SpeechToTheEndOfPage();
    }
}
