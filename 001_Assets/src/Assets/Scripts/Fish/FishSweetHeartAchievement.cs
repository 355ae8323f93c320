using UnityEngine;
using SYVIRIO;

[System.Serializable]
public class FishSweetHeartAchievement : FishAchievement
{
    public override int GetMaxXP()
    {
        return 10;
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

        return m_refFishSpawner.baseScore * m_refFishSpawner.baseScore * 30;
    }
}
