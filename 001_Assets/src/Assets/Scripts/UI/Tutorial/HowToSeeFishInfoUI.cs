/*
 * Teaches opening a fish's quick info panel. OnEnable shows the void tab, resets m_step and speaks
 * m_texts. The first OnFinishSpeech hides the box and starts CoCheckFishInfoUI, which points an
 * arrow at the void tab button until that tab is active. It then puts a finger on every fish,
 * removes the fingers once the quick info panel opens, and speaks m_texts2 after the panel closes
 * again. Any later OnFinishSpeech sends OnFinishUI upward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SYVIRIO;

public class HowToSeeFishInfoUI : MonoBehaviour
{
    [SerializeField]
    private TabManager m_bottomTabManager;
    [SerializeField]
    private Tab m_voidTab;

    [SerializeField]
    private FishQuickInfoUI m_fishQuickInfoUI;

    [SerializeField]
    private GameObject m_arrowPrefab;
    [SerializeField]
    private GameObject m_fingerPrefab;

    [SerializeField]
    private SpeechBox m_speechBox;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts2;

    private int m_step;

    private void OnEnable()
    {
        m_voidTab.gameObject.SetActive(true);
        m_step = 0;
        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts));
    }

    private void OnFinishSpeech()
    {
        ++m_step;
        if(m_step == 1)
        {
            m_speechBox.gameObject.SetActive(false);
            StartCoroutine(CoCheckFishInfoUI());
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

    IEnumerator CoCheckFishInfoUI()
    {
        var arrowObj = Instantiate(m_arrowPrefab);
        arrowObj.transform.SetParent(m_voidTab.transform.Find("Button").transform);
        // Unlike the other tutorial arrows, this one sits at the button's local origin with no
        // upward offset.
        arrowObj.transform.localPosition = Vector3.zero;
        arrowObj.transform.localScale = Vector3.one;

        while (m_bottomTabManager.CurActiveTab != m_voidTab)
        {
            yield return null;
        }

        Destroy(arrowObj);

        // The fish list is copied into an array at this moment, so fishes added later get no
        // finger. fingerObjs[i] stays paired with fishes[i].
        var fingerObjs = new GameObject[GameMgr.Instance.TankUI.Fishes.Count];
        var fishes = new FishUI[GameMgr.Instance.TankUI.Fishes.Count];
        GameMgr.Instance.TankUI.Fishes.CopyTo(fishes);
        for (int i = 0; i < fishes.Length; i++)
        {
            var item = fishes[i];
            var fingerObj = Instantiate(m_fingerPrefab);
            // Parenting to the fish makes the finger follow it; it is drawn at half scale and
            // offset by -30 on the fish's local y axis.
            fingerObj.transform.SetParent(item.transform);
            fingerObj.transform.localScale = Vector3.one * 0.5f;
            fingerObj.transform.localPosition = new Vector2(0, -30f);
            fingerObjs[i] = fingerObj;
        }

        // The panel must first open, which removes the fingers, and then close again before
        // m_texts2 starts. Each wait polls every frame.
        while(m_fishQuickInfoUI.gameObject.activeSelf == false)
        {
            yield return null;
        }

        foreach (var item in fingerObjs)
        {
            Destroy(item);
        }

        while (m_fishQuickInfoUI.gameObject.activeSelf)
        {
            yield return null;
        }

        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts2));
    }
}
