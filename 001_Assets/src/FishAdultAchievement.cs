/*
 * The adult goal grows by one with each completion: MaxAdult is 3 plus the completed count, and it
 * serves as max XP. The reward is breeder fame of (baseScore + completed count) times a constant.
 * The spawner is looked up by RefSpawnerId only once and cached.
 */
using UnityEngine;
using Newtonsoft.Json;
using SYVIRIO;

[System.Serializable]
public class FishAdultAchievement : FishAchievement
{
    [JsonIgnore]
    public int MaxAdult
    {
        get
        {
            if (m_refFishSpawner == null)
            {
                m_refFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(RefSpawnerId);
            }
            return 3 + m_totalCompletedCount;
        }
    }

    public override int GetMaxXP()
    {
        return MaxAdult;
    }

    public override GameMgr.AchievementRewardType GetRewardType()
    {
        return GameMgr.AchievementRewardType.BreederFame;
    }

    public override int GetRewardCount()
    {
        if (m_refFishSpawner == null)
        {
            m_refFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(RefSpawnerId);
        }
        // With baseScore 3 and 2 completions, this gives 5 times the constant.
        return (m_refFishSpawner.baseScore + m_totalCompletedCount) * GameMgr.FISH_ADULT_ACHIEVEMENT_REWARD_COUNT;
    }
}
