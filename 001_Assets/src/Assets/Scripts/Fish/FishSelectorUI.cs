/*
 * Lets the player pick adult fish from the tank, in one of two modes set before the object is
 * enabled. With FishType 0 it is a sell list: every adult fish can be picked and the total sell
 * value is shown. With a spawner id it lists only that fish type, and OK needs exactly
 * ToSelectCount fish. OnEnable builds the list, and each card's toggle reports back through
 * OnSelectFishProfileUI to update the selection and total. OnDisable then hands the result to the
 * OnClose callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using SYVIRIO;

public class FishSelectorUI : MonoBehaviour
{
    [SerializeField]
    private Text m_titleText;

    [SerializeField]
    private ScrollContents m_scrollContents;

    [SerializeField]
    private GameObject m_prefabFishProfileUI;

    [SerializeField]
    private MovingText m_errorMovingText;
    
    [SerializeField]
    private Text m_valueText;

	[SerializeField]
	private Button m_okButton;

	[SerializeField]
	private Text m_valueSellText;

	[SerializeField]
	private Button m_okSellButton;

    [SerializeField]
    private Toggle m_allCheckToggle;

    private List<FishUI> m_selectedFishes = new List<FishUI>();

    /// <summary>
    /// True only when the window closes through OnClick; the value is passed to the OnClose
    /// callback.
    /// </summary>
    private bool m_okClose;

    private System.Action<bool> m_onClose;

    private int m_toSelectCount;

    /// <summary>
    /// 0 means sell mode across all fish types; any other value is a spawner id to filter by.
    /// </summary>
    private int m_fishType;

    private BigInteger m_totalSellCoin = 0;

    void Awake()
    {
		// The text set in the scene serves as the lookup key and is replaced by its translation.
		m_titleText.text = Singleton<GameMgr>.Instance.MultiLang.GetString(m_titleText.text);
    }

    void OnEnable()
    {
        AddFish();

        // The check-all toggle appears only when no exact count is required.
        if (m_toSelectCount == 0) {
            m_allCheckToggle.isOn = AutoCheck;
            m_allCheckToggle.GetComponentInChildren<Text>(true).text = Singleton<GameMgr>.Instance.MultiLang.GetString(122);
            m_allCheckToggle.gameObject.SetActive(true);
        } else {
            m_allCheckToggle.gameObject.SetActive(false);
        }

        m_valueText.gameObject.SetActive(m_fishType != 0);
		m_okButton.gameObject.SetActive(m_fishType != 0);

        m_valueSellText.gameObject.SetActive(m_fishType == 0);
        m_okSellButton.gameObject.SetActive(m_fishType == 0);

        m_valueText.text = string.Format("{0}/{1}", m_selectedFishes.Count, m_toSelectCount);
        m_valueSellText.text = string.Format("{0}", m_totalSellCoin.WithNumericUnit());
    }

    void OnDisable()
    {
        // The callback runs before the selection is cleared, so it can still read SelectedFishes.
        // Clearing the callback makes it fire once per opening.
        if (m_onClose != null) {
            m_onClose(m_okClose);
            m_selectedFishes.Clear();
            m_onClose = null;
        }
    }

    public void AddFish()
    {
        // Selection state is reset here because the toggle events fired while the cards are
        // checked below rebuild it.
        m_okClose = false;
		
        m_okButton.interactable = false;
        m_okSellButton.interactable = false;

        m_scrollContents.Clear();
        m_selectedFishes.Clear();
        m_totalSellCoin = 0;

        List<FishUI> fishs = new List<FishUI>();

        int count = 0;

        foreach (FishUI fish in Singleton<GameMgr>.Instance.TankUI.Fishes) {
            // Fish that are not fully grown (Age below 1) are not listed.
            if (fish.Age < 1f) {
                continue;
            }

            bool yes = false;

            if (m_fishType == 0) {
                yes = true;
            } else if (m_fishType == fish.RefFishSpawner.id) {
                yes = true;
            }

            if (yes) {
                fishs.Add(fish);
            }
        }

        fishs.Sort((FishUI a, FishUI b) => 
        {
            // The sort key orders by spawner id, then generation, then gender: spawner 3,
            // generation 2, gender 1 gives 300021. This order holds while generation stays below
            // 10000 and gender below 10.
            int ka = a.Fish.m_refFishSpawnerId * 100000 + a.Fish.m_generation * 10 + (int)(a.Fish.m_gender);
            int kb = b.Fish.m_refFishSpawnerId * 100000 + b.Fish.m_generation * 10 + (int)(b.Fish.m_gender);

            return (ka - kb);
        });

        foreach (FishUI fish in fishs) {
            GameObject go = Instantiate(m_prefabFishProfileUI);
            FishProfileUI fishProfileUI = go.GetComponentInChildren<FishProfileUI>();
            fishProfileUI.ShowInfo(fish);
            m_scrollContents.Add(go);
			
            fishProfileUI.UseChecker();

            // In sell mode every card takes AutoCheck. Otherwise only the first ToSelectCount
            // cards are pre-checked, and only cards that ended up checked are counted.
            if (m_fishType == 0 || count < m_toSelectCount) {
                fishProfileUI.Selected = this.AutoCheck;
                if (fishProfileUI.Selected) {
                    count++;
                }
            }
        }
    }

    void OnSelectFishProfileUI(FishProfileUI ui)
    {
        // Called on each toggle change, so the list stays in step with what is checked and the
        // running total rises or falls by the fish's sell price.
        if (ui.Selected) {
            m_selectedFishes.Add(ui.FishUI);
            m_totalSellCoin += ui.FishUI.CoinToSell;
        } else {
            m_selectedFishes.Remove(ui.FishUI);
            m_totalSellCoin -= ui.FishUI.CoinToSell;
        }

        if (m_fishType == 0) {
            m_valueSellText.text = string.Format("{0}", m_totalSellCoin.WithNumericUnit());
            m_okSellButton.interactable = m_selectedFishes.Count > 0;
        } else {
            m_valueText.text = string.Format("{0}/{1}", m_selectedFishes.Count, m_toSelectCount);
            // With a required count, OK is enabled only on an exact match: 3 of 3, not 2 or 4.
            m_okButton.interactable = m_selectedFishes.Count == m_toSelectCount;
        }
    }

    public void OnClick()
    {
        m_okClose = true;

        // Sell mode closes even with nothing picked. Count mode closes only on an exact match;
        // otherwise the error text shows the required number.
        if (m_fishType == 0) {
            gameObject.SetActive(false);
        }

        else if (m_toSelectCount == m_selectedFishes.Count) {
            gameObject.SetActive(false);
        } else {
            m_errorMovingText.Value = string.Format(Singleton<GameMgr>.Instance.MultiLang.GetString(51), m_toSelectCount);
        }
    }

    public void OnCloseClick()
    {
        // Cleared before disabling, so the callback receives false along with an empty list.
        m_selectedFishes.Clear();
        gameObject.SetActive(false);
    }

    public void OnCheckAllToggle(bool v)
    {
        // Setting Selected raises each card's toggle event when the value changes, which updates
        // the selection and totals.
        foreach (GameObject go in m_scrollContents.Objs) {
            FishProfileUI fishProfileUI = go.GetComponentInChildren<FishProfileUI>();
            fishProfileUI.Selected = v;
        }
    }

    public List<FishUI> SelectedFishes {
        get {
            return m_selectedFishes;
        }
    }

    public System.Action<bool> OnClose {
        set
        {
            m_onClose = value;
        }
    }

    public int ToSelectCount { 
        set {
            m_toSelectCount = value;
        }
    }

    public int FishType {
        set {
            m_fishType = value;
        }
    }

    public bool AutoCheck { 
        get; set; 
    }
}
