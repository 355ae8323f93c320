/*
 * Heart lab subject with a 100 XP cap and one level. Its upgrade price grows cubically and is
 * checked against the tank's HeartXP. The spawner is excluded from JSON and is looked up lazily by
 * RefSpawnerId.
 */
using UnityEngine;
using Newtonsoft.Json;
using SYVIRIO;

[System.Serializable]
public class FishHeartLabSubject : LabSubject
{
    [JsonIgnore]
    RefFishSpawner m_refFishSpawner;

    public override int GetMaxXP()
    {
        return 100;
    }

    public override int GetMaxLevel()
    {
        return 1;
    }

    void CacheRefFishSpanwer()
    {
        if (m_refFishSpawner == null)
        {
            m_refFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(RefSpawnerId);
        }
    }

    public override SYVIRIO.BigInteger UpgradeCoin()
    {
        CacheRefFishSpanwer();
        // The cost is (b + b*(XP + Level*100))^3 + 20; with baseScore 2, XP 5 and Level 0 that
        // gives 12^3 + 20 = 1748.
        return SYVIRIO.BigInteger.Pow(m_refFishSpawner.baseScore + m_refFishSpawner.baseScore *(XP + Level * GetMaxXP()), 3) + 20;
    }

    public override bool CanUpgarde()
    {
        return Singleton<GameMgr>.Instance.TankUI.HeartXP >= UpgradeCoin();
    }
}
