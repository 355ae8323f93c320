/*
 * Breeder-fame achievement with a fixed target count. Its reward grows with the square of the fish
 * type's base score: a base score of 3 gives 9 times the reward constant. The spawner is looked up
 * once and then cached.
 */
using UnityEngine;
using SYVIRIO;

[System.Serializable]
public class FishSweetHeartAchievement : FishAchievement
{
    public override int GetMaxXP()
    {
        return GameMgr.FISH_SWEETHEART_ACHIEVEMENT_TO_COLLECT_COUNT;
    }

    public override GameMgr.AchievementRewardType GetRewardType()
    {
        return GameMgr.AchievementRewardType.BreederFame;
    }

    public override int GetRewardCount()
    {
        if (m_refFishSpawner == null) {
            m_refFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(RefSpawnerId);
        }

        return m_refFishSpawner.baseScore * m_refFishSpawner.baseScore * GameMgr.FISH_SWEETHEART_ACHIEVEMENT_REWARD_COUNT;
    }
}
