/*
 * Speaks m_texts as soon as it is enabled. Each OnFinishSpeech call increments m_step, activates
 * the cash shop tab and sends OnFinishUI to this object and its ancestors, whatever the step.
 * Because OnEnable never resets m_step, the count carries over between activations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class HowToReBuyFishUI : MonoBehaviour
{
    [SerializeField]
    private Text m_titleText;

    [SerializeField]
    private TabManager m_bottomTabManager;
    [SerializeField]
    private Tab m_gachaTab;
    [SerializeField]
    private Tab m_cashShopTab;

    [SerializeField]
    private GameObject m_gachaTabCloseButton;

    [SerializeField]
    private InternetMallUI m_internetMallUI;

    [SerializeField]
    private GameObject m_arrowPrefab;
    [SerializeField]
    private SpeechBox m_speechBox;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts2;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts3;

    private int m_step;

    private void OnEnable()
    {
        // The speech starts directly from OnEnable, with no wait or check first.
        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts));
    }

    IEnumerator CoCheck()
    {
        bool isRun = true;
        while (isRun)
        {
            foreach (var item in GameMgr.Instance.TankUI.Fishes)
            {
                if (item.HaveSweetHeart)
                {
                    isRun = false;
                    break;
                }
            }
            yield return new WaitForSeconds(1.0f);
        }

        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts2));
    }

    IEnumerator CoCheckBuy()
    {
        bool isRun = true;
        while (isRun)
        {
            foreach (var item in GameMgr.Instance.TankUI.Fishes)
            {
                if(GameMgr.Instance.TankUI.FishHatchingEggAchievementMgr.GetSubjectXP(item.RefFishSpawner.id) > 0)
                {
                    isRun = false;
                    break;
                }
            }

            yield return null;
        }

        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts3));
    }

    private void OnFinishSpeech()
    {
        ++m_step;
        // Runs on every call, not just the first, so the cash shop tab is shown whenever a speech
        // finishes.
        m_cashShopTab.gameObject.SetActive(true);
        SendMessageUpwards("OnFinishUI", this);
    }

    public void OnClick()
    {
        m_speechBox.SpeechToTheEndOfPage();
    }
}
