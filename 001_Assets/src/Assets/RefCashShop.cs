using UnityEngine;

/// <summary>
/// 인터넷 쇼핑 정의
/// </summary>
public class RefCashShop : SYVIRIO.RefBaseData
{
    public GameMgr.AchievementRewardType rewardType;
    public int titleTextId;
    public int descTextId;
    public int rewardRefSpawnerId; // 보상
    public int rewardCount = 1; // 시간제만 사용
    public string sku;
}
