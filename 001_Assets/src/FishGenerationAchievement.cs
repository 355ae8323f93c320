/*
 * The generation target is the completed count plus 2, capped at 2000000001. Max XP is a fixed
 * count. The coin reward is (baseScore squared + completed count) times a constant, so baseScore 2
 * after 3 completions gives 7 times it.
 */
using UnityEngine;
using Newtonsoft.Json;
using SYVIRIO;

[System.Serializable]
public class FishGenerationAchievement : FishAchievement
{
    [JsonIgnore]
    public int MaxGeneration
    {
        get
        {
            if (m_refFishSpawner == null)
            {
                m_refFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(RefSpawnerId);
            }
            return Mathf.Min(m_totalCompletedCount + 2, 2000000001);
        }
    }

    public override int GetMaxXP()
    {
        return GameMgr.FISH_GENERATION_ACHIEVEMENT_TO_COLLECT_COUNT;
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
        return (m_refFishSpawner.baseScore * m_refFishSpawner.baseScore + m_totalCompletedCount)*GameMgr.FISH_GENERATION_ACHIEVEMENT_REWARD_COUNT;
    }
}
