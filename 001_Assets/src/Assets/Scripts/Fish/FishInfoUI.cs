/*
 * Runs the full fish-detail window. While open it pauses the game and shows one fish's profile
 * with a page counter, lets the player step left and right through the tank's fish, and sells the
 * current fish. LoadFishes builds the browsing list lazily from the tank's fish, grouped by fish
 * type with the oldest first inside each group, and the list is dropped whenever the window is
 * enabled or disabled. m_curIndex is the position of m_fish in that list, recovered with IndexOf
 * each time the list is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using SYVIRIO;

public class FishInfoUI : MonoBehaviour
{
    [SerializeField]
    private FishUI m_fish;

    [SerializeField]
    private GameObject m_boxWindow;
    
    [SerializeField]
    private FishProfileUI m_fishProfileUI;

    [SerializeField]
    private Text m_fishSellCostText;

    [SerializeField]
    private Button m_sellButton;

    [SerializeField]
    private Text m_pageText;

    /// <summary>
    /// Index of the shown fish in m_fishes; -1 means no fish, or the fish was not found in the
    /// list.
    /// </summary>
    private int m_curIndex = -1;
    
    private List<FishUI> m_fishes;

    void OnEnable()
    {
        // Lets the back key close the window; OnDisable removes the same delegate, so the two
        // calls must stay matched.
        Singleton<GameMgr>.Instance.BackSpaceFunctors.Add(OnCloseClick);

        // Forces a fresh list, so fish added or removed while the window was closed are picked up.
        m_fishes = null;

        m_boxWindow.gameObject.SetActive(false);
        
        Singleton<GameMgr>.Instance.PauseAll = true;
    }

    void OnDisable()
    {
        Singleton<GameMgr>.Instance.BackSpaceFunctors.Remove(OnCloseClick);

        Singleton<GameMgr>.Instance.PauseAll = false;

        if (m_fishes != null) {
            m_fishes.Clear();
            m_fishes = null;
        }

        ClearFishInfo();
    }

    public void OnCloseClick()
    {
        m_fish = null;
 
        gameObject.SetActive(false);
    }

    public void OnBoxWindowCloseClick()
    {
        m_boxWindow.gameObject.SetActive(false);
    }

    int GetCurIndexFromFishes()
    {
        return m_fishes.IndexOf(m_fish);
    }

    void LoadFishes()
    {
        if (m_fishes == null) {
            Dictionary<GameMgr.FishType, List<FishUI>> fishListTypeTable = new Dictionary<GameMgr.FishType, List<FishUI>>();

            foreach (FishUI fish in Singleton<GameMgr>.Instance.TankUI.Fishes) {
                
                List<FishUI> fishList = null;
                
                if (fishListTypeTable.ContainsKey(fish.FishType)) {
                    fishList = fishListTypeTable[fish.FishType];
                } else {
                    fishList = new List<FishUI>();
                    fishListTypeTable.Add(fish.FishType, fishList);
                }

                fishList.Add(fish);
            }

            m_fishes = new List<FishUI>();

            foreach (KeyValuePair<GameMgr.FishType, List<FishUI>> item in fishListTypeTable) {
                // Sorts by Age, descending, so the oldest fish of each type comes first.
                item.Value.Sort((FishUI left, FishUI right) => 
                {
                    if (left.Age > right.Age) {
                        return -1;
                    } else if (left.Age < right.Age) {
                        return 1;
                    } else {
                        return 0;
                    }
                });

                foreach (FishUI fish in item.Value) {
                    m_fishes.Add(fish);
                }
            }

            // Recovers the position of the fish being shown; this is -1 if m_fish is null or not
            // in the tank list.
            m_curIndex = GetCurIndexFromFishes();
        }
    }

    public void OnRightClick()
    {
        LoadFishes();

        if (m_fishes.Count == 0) {
            return;
        }

        // Wraps around: with 4 fish, index 3 moves to 0.
        m_curIndex++;

        if (m_curIndex == m_fishes.Count) {
            m_curIndex = 0;
        }

        ShowFishInfo(m_fishes[m_curIndex]);
    }

    public void OnLeftClick()
    {
        LoadFishes();

        if (m_fishes.Count == 0)
        {
            return;
        }

        // Wraps around: with 4 fish, index 0 moves to 3.
        m_curIndex--;

        if (m_curIndex == -1) {
            m_curIndex = m_fishes.Count - 1;
        }

        ShowFishInfo(m_fishes[m_curIndex]);
    }

    public void OnSellClick()
    {
        if (m_fish == null) {
            return;
        }

        LoadFishes();

        // After removal the same index points at the next fish. If the sold fish was last (3 fish,
        // index 2, now Count 2), the index steps back to 1. An empty list leaves -1, which clears
        // the view.
        m_fishes.Remove(m_fish);
        Singleton<GameMgr>.Instance.TankUI.RemoveFish(m_fish);


        if (m_curIndex == m_fishes.Count) {
            m_curIndex--;
        }

        if (m_curIndex < 0) {
            ClearFishInfo();
        } else {
            ShowFishInfo(m_fishes[m_curIndex]);
        }

        // The box window opens after every sale; OnBoxWindowCloseClick hides it again.
        m_boxWindow.gameObject.SetActive(true);
    }

    void ClearFishInfo()
    {
        m_fish = null;
		m_fishSellCostText.text = string.Empty;

        m_pageText.text = string.Format("0/0");

        m_fishProfileUI.ClearInfo();
    }

    public void ShowFishInfo(FishUI fish)
    {
        m_fish = fish;

        // m_fish is set first so that a fresh list build can find its index. If the window was
        // inactive, enabling it below runs OnEnable, which drops the list again; the next
        // navigation rebuilds it and recovers the index from m_fish.
        LoadFishes();

        m_sellButton.gameObject.SetActive(false);

        m_fishProfileUI.ShowInfo(fish);

        m_pageText.text = string.Format("{0}/{1}", m_curIndex + 1, m_fishes.Count);

		gameObject.SetActive(true);
    }
}
