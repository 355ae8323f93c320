/*
 * The big-size target rises from size[1] times FISH_SIZE_RANDOM_MIN toward the full size[1] over
 * ten completions. For example, five completions put it halfway. After ten, Mathf.Lerp clamps it
 * at size[1]. Max XP is a fixed count, and the coin reward is (baseScore squared + completed
 * count) times a constant.
 */
using UnityEngine;
using Newtonsoft.Json;
using SYVIRIO;

[System.Serializable]
public class FishBigSizeAchievement : FishAchievement
{
    [JsonIgnore]
    public float MaxBigSize
    {
        get
        {
            if (m_refFishSpawner == null)
            {
                m_refFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(RefSpawnerId);
            }
            return Mathf.Lerp(m_refFishSpawner.size[1] * GameMgr.FISH_SIZE_RANDOM_MIN, m_refFishSpawner.size[1], m_totalCompletedCount / 10.0f);
        }
    }

    public override int GetMaxXP()
    {
        return GameMgr.FISH_BIGSIZE_ACHIEVEMENT_TO_COLLECT_COUNT;
    }

    public override GameMgr.AchievementRewardType GetRewardType()
    {
        return GameMgr.AchievementRewardType.Coin;
    }

    public override int GetRewardCount()
    {
        if (m_refFishSpawner == null)
        {
            m_refFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(RefSpawnerId);
        }
        return (m_refFishSpawner.baseScore * m_refFishSpawner.baseScore + m_totalCompletedCount)*GameMgr.FISH_BIGSIZE_ACHIEVEMENT_REWARD_COUNT;
    }
}
