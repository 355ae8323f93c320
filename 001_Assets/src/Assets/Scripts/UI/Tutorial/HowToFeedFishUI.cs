/*
 * Runs the feeding tutorial through three speeches and two watcher coroutines. OnEnable hides the
 * listed UI, shows the status UI and the food tab, hides the breeder icon and speaks m_texts. The
 * first OnFinishSpeech starts CoCheckEat: an arrow stays on the food tab until that tab is active,
 * then a wandering finger shows until the recharger's food reaches 0, and then the game pauses and
 * m_texts2 is spoken. The second call unpauses and starts CoCheckAge, which ends in another pause
 * and m_texts3. The third call restores the hidden UI, unpauses and reports completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SYVIRIO;

public class HowToFeedFishUI : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_toHideUIs;
    [SerializeField]
    private GameObject m_toStatusUI;
    [SerializeField]
    private GameObject m_breederIcon;

    [SerializeField]
    private GameObject m_arrowPrefab;
    [SerializeField]
    private GameObject m_fingerPrefab;

    [SerializeField]
    private TabManager m_bottomTabManager;
    [SerializeField]
    private Tab m_foodTab;
    [SerializeField]
    private Tab m_foodFactoryTab;

    [SerializeField]
    private Tab m_voidTab;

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
        foreach (var item in m_toHideUIs)
        {
            item.SetActive(false);
        }
        m_toStatusUI.SetActive(true);
        m_breederIcon.SetActive(false);
        m_foodTab.gameObject.SetActive(true);
        
        // Reset on every enable, so OnFinishSpeech counts from the first speech again.
        m_step = 0;
        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts));
    }

    IEnumerator CoCheckEat()
    {
        var arrowObj = Instantiate(m_arrowPrefab);
        arrowObj.transform.SetParent(m_foodTab.transform.Find("Button").transform);
        arrowObj.transform.localPosition = new Vector3(0, 50, 0);
        arrowObj.transform.localScale = Vector3.one;

        while (m_bottomTabManager.CurActiveTab != m_foodTab)
        {
            yield return null;
        }

        Destroy(arrowObj);
        m_breederIcon.SetActive(true);

        // Yielding the IEnumerator runs CoFinger as a nested coroutine, so the pause below waits
        // until the food is used up to exactly 0.
        yield return CoFinger(() => { return GameMgr.Instance.TankUI.FoodRecharger.Food == 0; });

        // PauseAll stays set while m_texts2 is shown and is cleared at step 2.
        GameMgr.Instance.PauseAll = true;
        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts2));
    }

    /// <summary>
    /// Moves one finger to a random point every half second until checkFunc returns true, then
    /// destroys it. The point lies between 30% and 60% of each screen dimension in pixels (for
    /// example 324 to 648 on a 1080-wide screen) and is converted into the tank's canvas space.
    /// </summary>
    IEnumerator CoFinger(System.Func<bool> checkFunc)
    {
        var fingerObj = Instantiate(m_fingerPrefab);
        fingerObj.transform.SetParent(GameMgr.Instance.TankUI.transform);
        fingerObj.transform.localScale = Vector3.one;
        var isRun = true;
        while (isRun)
        {
            fingerObj.transform.localPosition = GameMgr.Instance.TankUI.ScreenToCanvasRect(new Vector2(Random.Range(Screen.width * 0.3f, Screen.width * 0.6f), Random.Range(Screen.height * 0.3f, Screen.height * 0.6f)));
            // The check comes after the move, so the finger is placed once even when the condition
            // already holds.
            if (checkFunc())
            {
                isRun = false;
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }

        Destroy(fingerObj);
    }

    IEnumerator CoCheckAge()
    {
        m_foodFactoryTab.gameObject.SetActive(true);
        var arrowObj = Instantiate(m_arrowPrefab);
        arrowObj.transform.SetParent(m_foodFactoryTab.transform.Find("Button").transform);
        arrowObj.transform.localPosition = new Vector3(0, 50, 0);
        arrowObj.transform.localScale = Vector3.one;

        while (m_bottomTabManager.CurActiveTab != m_foodFactoryTab)
        {
            yield return null;
        }

        Destroy(arrowObj);

        // Ends once the food count is above 2, which means 3 or more.
        yield return CoFinger(() => { return GameMgr.Instance.TankUI.FoodRecharger.Food > 2; });

        var isRun = true;
        while (isRun)
        {
            // Any fish with Age above 0 ends the loop. The break leaves only the foreach, so the
            // half-second wait below still runs once before the loop exits.
            foreach (var item in GameMgr.Instance.TankUI.Fishes)
            {
                if(item.Age > 0)
                {
                    isRun = false;
                    break;
                }
            }
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(2f);

        GameMgr.Instance.PauseAll = true;
        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts3));
    }

    private void OnFinishSpeech()
    {
        ++m_step;
        // Every step above 2 takes the final branch, so any extra call shows the hidden UI again
        // and resends OnFinishUI.
        if(m_step == 1)
        {
            m_speechBox.gameObject.SetActive(false);
            StartCoroutine(CoCheckEat());
        }
        else if (m_step == 2)
        {
            GameMgr.Instance.PauseAll = false;
            m_speechBox.gameObject.SetActive(false);
            StartCoroutine(CoCheckAge());
        }
        else
        {
            // Restores only the objects OnEnable hid; m_toStatusUI and m_breederIcon keep their
            // current state.
            foreach (var item in m_toHideUIs)
            {
                item.SetActive(true);
            }
            GameMgr.Instance.PauseAll = false;
            SendMessageUpwards("OnFinishUI", this);
        }

    }

    public void OnClick()
    {
        m_speechBox.SpeechToTheEndOfPage();
    }
}
