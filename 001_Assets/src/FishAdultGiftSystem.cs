/*
 * Randomly picks adult fish to offer as gift candidates. Fish join the adult pool through
 * AddAdultFish. Each unpaused Update first returns candidates whose CanAdultGift flag has turned
 * false to the pool, then may promote one random pool fish to candidate. Have reports whether any
 * candidate is waiting.
 */
using UnityEngine;
using System.Collections.Generic;
using SYVIRIO;

[System.Serializable]
public class FishAdultGiftSystem
{
    [SerializeField]
    float m_ratio = 10.0f;
    [SerializeField]
    float m_maxRandomRange = 10000.0f;
    [SerializeField]
    int m_maxCount = 5;

    HashSet<FishUI> m_adultFishes = new HashSet<FishUI>();
    HashSet<FishUI> m_candFishes = new HashSet<FishUI>();
    /// <summary>
    /// This buffer defers the moves, because a HashSet cannot be modified while it is being
    /// enumerated.
    /// </summary>
    List<FishUI> m_removal = new List<FishUI>();

    public void Update()
    {
        if (Singleton<GameMgr>.Instance.PauseAll)
            return;

        foreach(var fish in m_candFishes)
        {
            if (!fish.CanAdultGift)
            {
                m_removal.Add(fish);
            }
        }

        foreach (var fish in m_removal)
        {
            m_candFishes.Remove(fish);
            m_adultFishes.Add(fish);
        }
        m_removal.Clear();

        // With the defaults this passes with chance 10/10000, or 0.1% per frame, and only while
        // fewer than 5 candidates exist.
        if (m_candFishes.Count < m_maxCount &&Random.Range(0.0f, m_maxRandomRange)< m_ratio)
        {
            if (m_adultFishes.Count == 0)
                return;

            List<FishUI> list = new List<FishUI>();
            // The set is copied to a list because a HashSet has no index to pick from.
            list.AddRange(m_adultFishes);
            int idx = Random.Range(0, m_adultFishes.Count);
            var fishUI = list[idx];
            fishUI.CanAdultGift = true;
            m_adultFishes.Remove(fishUI);
            m_candFishes.Add(fishUI);
        }
    }

    public void AddAdultFish(FishUI fish)
    {
        m_adultFishes.Add(fish);
    }

    public void RemoveFish(FishUI fish)
    {
        m_adultFishes.Remove(fish);
        m_candFishes.Remove(fish);
        fish.CanAdultGift = false;
    }

    public void Clear()
    {
        m_adultFishes.Clear();
        m_candFishes.Clear();
        m_removal.Clear();
    }

    public bool Have
    {
        get
        {
            return m_candFishes.Count > 0;
        }
    }
}
