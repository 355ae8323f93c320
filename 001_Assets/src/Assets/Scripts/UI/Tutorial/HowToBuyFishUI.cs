/*
 * Runs the buy-fish tutorial stage. OnEnable hides the listed UI and every bottom tab except the
 * gacha tab, then starts CoCheckBuy. CoCheckBuy points an arrow at the gacha tab button until that
 * tab is active and speaks m_texts. It then waits until the tank holds GameMgr.FISH_INITIAL_COUNT
 * fishes and speaks m_texts2. m_step counts OnFinishSpeech calls: the second call starts CoCheck,
 * which unlocks the gacha close button, waits for the tab contents to close and speaks m_texts3,
 * and the third call reports completion upward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SYVIRIO;

public class HowToBuyFishUI : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_toHideUIs;
    [SerializeField]
    private GameObject m_fishLimitIcon;

    [SerializeField]
    private TabManager m_bottomTabManager;
    [SerializeField]
    private Tab m_gachaTab;
    [SerializeField]
    private Button m_gachaTabCloseButton;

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

    /// <summary>
    /// Counts OnFinishSpeech calls. OnEnable here does not reset it, so re-enabling the object
    /// continues from the previous count.
    /// </summary>
    private int m_step;

    private void OnEnable()
    {
        foreach (var item in m_toHideUIs)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in m_bottomTabManager.Tabs)
        {
            item.gameObject.SetActive(false);
        }
        m_gachaTab.gameObject.SetActive(true);
        m_fishLimitIcon.SetActive(true);

        StartCoroutine(CoCheckBuy());
    }

    IEnumerator CoCheckBuy()
    {
        // The close button is locked here, so the gacha tab cannot be closed during the buying
        // part; CoCheck makes it interactable again.
        m_gachaTabCloseButton.interactable = false;
        var arrowObj = Instantiate(m_arrowPrefab);
        // Find searches only the tab's direct children by name. SetParent keeps the arrow's world
        // placement, which is why local position and scale are set explicitly afterwards.
        arrowObj.transform.SetParent(m_gachaTab.transform.Find("Button").transform);
        arrowObj.transform.localPosition = new Vector3(0, 50, 0);
        arrowObj.transform.localScale = Vector3.one;

        while (m_bottomTabManager.CurActiveTab != m_gachaTab)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts));

        // The same arrow is moved under the tab manager to a fixed local offset of (200, 750)
        // rather than being recreated.
        arrowObj.transform.SetParent(m_bottomTabManager.transform);
        arrowObj.transform.localPosition = new Vector3(200, 750, 0);
        arrowObj.transform.localScale = Vector3.one;

        int fishCount = 0;
        while (GameMgr.Instance.TankUI.Fishes.Count < GameMgr.FISH_INITIAL_COUNT)
        {
            if (fishCount != GameMgr.Instance.TankUI.Fishes.Count)
            {
                fishCount = GameMgr.Instance.TankUI.Fishes.Count;
            }

            yield return null;
        }

        Destroy(arrowObj);

        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts2));
    }

    IEnumerator CoCheck()
    {
        m_gachaTabCloseButton.interactable = true;
        var arrowObj = Instantiate(m_arrowPrefab);
        arrowObj.transform.SetParent(m_gachaTabCloseButton.transform);
        arrowObj.transform.localPosition = new Vector3(0, 50, 0);
        arrowObj.transform.localScale = Vector3.one;
        while (m_gachaTab.Contents.activeSelf)
        {
            yield return new WaitForSeconds(1.0f);
        }

        Destroy(arrowObj);

        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts3));
    }

    private void OnFinishSpeech()
    {
        ++m_step;
        // Step 1 only hides the box, step 2 hides it and starts CoCheck, and step 3 sends
        // OnFinishUI to this object and its ancestors. Any later step matches no case and does
        // nothing.
        switch (m_step)
        {
            case 1:
                m_speechBox.gameObject.SetActive(false);
                break;
            case 2:
                m_speechBox.gameObject.SetActive(false);
                StartCoroutine(CoCheck());
                break;
            case 3:
                SendMessageUpwards("OnFinishUI", this);
                break;
        }

    }

    public void OnClick()
    {
        m_speechBox.SpeechToTheEndOfPage();
    }
}
