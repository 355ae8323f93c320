/*
 * Teaches the player to look after a sick fish. After a 3-second delay, CoCheckFishInfoUI makes
 * the first fish in the tank sick, speaks m_texts and points an arrow at the void tab button until
 * that tab is active. It then sets CanFishStateGen and waits until that fish is no longer Sick and
 * the adult gift UI is closed, and only then speaks m_texts2. The first OnFinishSpeech only hides
 * the speech box; any later call hides it and reports completion upward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SYVIRIO;

public class HowToSeeAdultFishInfoUI : MonoBehaviour
{
    [SerializeField]
    private GachaMachineUI m_adultGiftUI;

    [SerializeField]
    private GameObject m_arrowPrefab;
    [SerializeField]
    private SpeechBox m_speechBox;
    [SerializeField]
    private TabManager m_bottomTabManager;
    [SerializeField]
    private Tab m_voidTab;

    [SerializeField, TextArea(3, 10)]
    private string[] m_texts;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts2;

    private int m_step;
    [SerializeField]
    private float m_delayTime = 1f;

    private void OnEnable()
    {
        m_step = 0;
        StartCoroutine(CoCheckFishInfoUI());
    }

    private void OnFinishSpeech()
    {
        ++m_step;
        if (m_step == 1)
        {
            m_speechBox.gameObject.SetActive(false);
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
        yield return new WaitForSeconds(3f);
        FishUI selectedFishUI = null;
        // The break limits this to the first fish. With an empty tank, selectedFishUI stays null,
        // m_texts is never spoken and the sick-state wait below is skipped.
        foreach (var item in GameMgr.Instance.TankUI.Fishes)
        {
            GameMgr.Instance.TankUI.FishStateGenSystem.FishFeelSick(item);
            selectedFishUI = item;
            m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts));
            break;
        }

        var arrowObj = Instantiate(m_arrowPrefab);
        arrowObj.transform.SetParent(m_voidTab.transform.Find("Button").transform);
        arrowObj.transform.localPosition = new Vector3(0, 50, 0);
        arrowObj.transform.localScale = Vector3.one;

        while (m_bottomTabManager.CurActiveTab != m_voidTab)
        {
            yield return null;
        }

        Destroy(arrowObj);

        // State generation is switched on only after the void tab is open.
        GameMgr.Instance.TankUI.CanFishStateGen = true;
        bool isRun = true;
        // isRun is recomputed every frame, so the loop ends on the first frame the fish's state is
        // anything other than Sick.
        while (isRun && selectedFishUI != null)
        {
            isRun = false;
            if(selectedFishUI.FishState == GameMgr.FishState.Sick)
            {
                isRun = true;
            }

            yield return null;
        }
        //To avoid Conflit
        while (m_adultGiftUI.gameObject.activeSelf)
        {
            yield return null;
        }

        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts2));
    }
}
