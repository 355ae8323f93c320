/*
 * Randomly pairs adult fish as mates. Adults are kept in sets keyed by spawner id, and
 * AddAdultFish and RemoveFish keep those sets current. While the game is not paused, Update rolls
 * a small chance per call to pair two fish that share an id. Paired fish leave the pool, so a fish
 * is matched at most once until it is added again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SYVIRIO;

[Serializable]
public class FishMatingSystem
{
    [SerializeField]
    private float m_ratio = 10f;

    [SerializeField]
    private float m_maxRandomRange = 10000f;

    [SerializeField]
    private float m_candidatedTimeout = 15f;

    /// <summary>
    /// Adult fish grouped by spawner id; a set can stay in the table after all its fish are
    /// removed.
    /// </summary>
    private Dictionary<int, HashSet<FishUI>> m_adultFishes = new Dictionary<int, HashSet<FishUI>>();

    public void Update()
    {
        if (Singleton<GameMgr>.Instance.PauseAll) {
            return;
        }

        if (m_adultFishes.Count == 0) {
            return;
        }

        // With the default values the chance per call is 10 in 10000, i.e. 0.1%.
        if (UnityEngine.Random.Range(0f, m_maxRandomRange) < m_ratio) {
            List<int> fishIds = new List<int>();

            foreach (var item in m_adultFishes) {
                // Only ids with at least two fish can produce a pair.
                if (item.Value.Count >= 2) {
                    fishIds.Add(item.Key);
                }
            }

            if (fishIds.Count == 0) {
                return;
            }

            int fishId = fishIds[UnityEngine.Random.Range(0, fishIds.Count)];

            List<FishUI> fishes = new List<FishUI>();

            foreach (var item in m_adultFishes[fishId]) {
                fishes.Add(item);
            }

            List<FishUI> mateFishes = new List<FishUI>();

            // Draws candidates in random order without repeats. The first free fish (no mate, no
            // egg) becomes the anchor. A later fish is accepted only if it has the opposite gender
            // and the same generation. If none fits, the loop ends without a pair.
            while (fishes.Count > 0) {
                int idx = UnityEngine.Random.Range(0, fishes.Count);
                FishUI fish = fishes[idx];

                if (fish.FishMate == null && !fish.HatchingEgg) {
                    if (mateFishes.Count == 0) {
                        mateFishes.Add(fish); 
                    } else if (mateFishes.Count == 1) {
                        if (mateFishes[0].Fish.m_gender != fish.Fish.m_gender &&
                            mateFishes[0].Fish.m_generation == fish.Fish.m_generation) {
                            mateFishes.Add(fish);
                        }
                    }

                    if (mateFishes.Count == 2) {
                        mateFishes[0].FishMate = mateFishes[1];
                        mateFishes[1].FishMate = mateFishes[0];

                        // Both fish leave the pool, so neither can be chosen again.
                        RemoveFish(mateFishes[0]);
                        RemoveFish(mateFishes[1]);
                        break;
                    }
                }

                fishes.RemoveAt(idx);
            }
        }
    }

    public void AddAdultFish(FishUI fish)
    {
        if (m_adultFishes.ContainsKey(fish.RefFishSpawner.id)) {
            m_adultFishes[fish.RefFishSpawner.id].Add(fish);
        } else {
            HashSet<FishUI> fishHashSet = new HashSet<FishUI>();
            m_adultFishes.Add(fish.RefFishSpawner.id, fishHashSet);

            fishHashSet.Add(fish);
        }
    }

    public void RemoveFish(FishUI fish)
    {
        if (!m_adultFishes.ContainsKey(fish.RefFishSpawner.id)) {
            return;
        }

        m_adultFishes[fish.RefFishSpawner.id].Remove(fish);
    }

    public void Clear()
    {
        m_adultFishes.Clear();
    }
}
