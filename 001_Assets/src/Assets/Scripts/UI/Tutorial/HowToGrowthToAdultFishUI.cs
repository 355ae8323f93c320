/*
 * Shows the title text until the first fish with Age exactly 1 appears. It then hides the title,
 * pauses the game and speaks m_texts. Finishing the speech unpauses the game and sends OnFinishUI
 * to this object and its ancestors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class HowToGrowthToAdultFishUI : MonoBehaviour
{
    [SerializeField]
    private Text m_titleText;
    [SerializeField]
    private GameObject[] m_toHideUIs;

    [SerializeField]
    private TabManager m_bottomTabManager;
    [SerializeField]
    private Tab m_voidTab;

    [SerializeField]
    private SpeechBox m_speechBox;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts;

    private void OnEnable()
    {
        m_titleText.gameObject.SetActive(true);

        StartCoroutine(CoCheckAdultFish());
    }

    IEnumerator CoCheckAdultFish()
    {
        bool isRun = true;
        // Checks once a second. After a match, the break leaves only the foreach, so the
        // one-second wait still runs and the speech can start up to a second later.
        while (isRun)
        {
            foreach (var item in GameMgr.Instance.TankUI.Fishes)
            {
                if (item.Age == 1)
                {
                    isRun = false;
                    break;
                }
            }
            yield return new WaitForSeconds(1.0f);
        }

        m_titleText.gameObject.SetActive(false);

        GameMgr.Instance.PauseAll = true;
        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts));
    }

    private void OnFinishSpeech()
    {
        GameMgr.Instance.PauseAll = false;
        SendMessageUpwards("OnFinishUI", this);
    }

    public void OnClick()
    {
        m_speechBox.SpeechToTheEndOfPage();
    }
}
