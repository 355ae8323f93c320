/*
 * Makes random adult fish sick and heals them again. Healthy adults are held in m_adultFishes and
 * sick ones in m_candFishes. FishFeelSick moves a fish from the first set to the second, and
 * Update moves it back once its scratch progress passes 90%. While fewer than m_maxCount fish are
 * sick, each unpaused call may make one more fish sick, and more food in the recharger makes this
 * less likely.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SYVIRIO;

[Serializable]
public class FishStateGenSystem
{
    [SerializeField]
    private float m_ratio = 10f;

    [SerializeField]
    private float m_maxRandomRange = 10000f;

    [SerializeField]
    private int m_maxCount = 3;

    private HashSet<FishUI> m_adultFishes = new HashSet<FishUI>();

    private HashSet<FishUI> m_candFishes = new HashSet<FishUI>();

    /// <summary>
    /// Buffer for healed fish, because a HashSet cannot be changed while it is being enumerated.
    /// </summary>
    private List<FishUI> m_removal = new List<FishUI>();

    public void Update()
    {
        if (Singleton<GameMgr>.Instance.PauseAll) {
            return;
        }

        foreach (FishUI fish in m_candFishes) {
            if (fish.StateScratch.Percent > 0.9f) {
                m_removal.Add(fish);

                fish.StartHealingFishSickFx();
            }
        }

        foreach (FishUI fish in m_removal) {
            m_candFishes.Remove(fish);
            m_adultFishes.Add(fish);
        }

        m_removal.Clear();

        if (m_candFishes.Count < m_maxCount) {
            int food = Singleton<GameMgr>.Instance.TankUI.FoodRecharger.Food;

            // The integer range is 0 to 29, so food of 10 skips the roll one third of the time,
            // and food of 30 or more always skips it.
            if (UnityEngine.Random.Range(0, 30) < food) {
                return;
            }

            // Then, with the default values, a 10 in 10000 chance per call.
            if (UnityEngine.Random.Range(0f, m_maxRandomRange) < m_ratio) {
                if (m_adultFishes.Count == 0) {
                    return;
                }

                List<FishUI> tempFishes = new List<FishUI>();
                tempFishes.AddRange(m_adultFishes);

                int idx = UnityEngine.Random.Range(0, tempFishes.Count);
                FishUI fish = tempFishes[idx];

                FishFeelSick(fish);
            }
        }
    }

    public void FishFeelSick(FishUI fish)
    {
        fish.FishState = GameMgr.FishState.Sick;
        m_adultFishes.Remove(fish);
        m_candFishes.Add(fish);
    }

    public void AddAdultFish(FishUI fish)
    {
        if (m_adultFishes.Contains(fish)) {
            return;
        }

        m_adultFishes.Add(fish);
    }

    public void RemoveFish(FishUI fish)
    {
        m_adultFishes.Remove(fish);
        m_candFishes.Remove(fish);
    }

    public void Clear()
    {
        m_adultFishes.Clear();
        m_candFishes.Clear();
        m_removal.Clear();
    }

    public bool HaveSickFish { 
        get {
            return (m_candFishes.Count > 0);
        }
    }
}
