/*
 * The reward count is the lazily cached spawner's baseScore squared times completions; baseScore 3
 * with 2 completions gives 18.
 */
using UnityEngine;
using SYVIRIO;

[System.Serializable]
public class FishAchievement : Achievement
{
    protected RefFishSpawner m_refFishSpawner;

    public override int GetTotalCompletedRewardCount()
    {
        if(m_refFishSpawner == null)
        {
            m_refFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(RefSpawnerId);
        }
        var count = m_refFishSpawner.baseScore * m_refFishSpawner.baseScore * TotalCompletedCount;
        return count;
    }
}
