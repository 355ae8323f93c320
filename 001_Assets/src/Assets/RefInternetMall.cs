/*
 * Data record for a mall entry: pick group, holding amounts, reward fields and two Condition
 * lists, each pairing a condition type with a spawner id and target count.
 */
using UnityEngine;

public class RefInternetMall : SYVIRIO.RefBaseData
{
    public int pickGroup;
    public int[] holdingAmounts;
    [System.Serializable]
    public class Condition
    {
        public GameMgr.AchievementConditionType type;
        public int refSpawnerId;
        public int toCount;
    }
    public Condition[] conditions;
    public GameMgr.AchievementRewardType rewardType;
    public int rewardRefSpawnerId; // 보상
    public int rewardCount = 1; // 시간제만 사용
    public Condition[] unlockConditions = new Condition[0];
}
