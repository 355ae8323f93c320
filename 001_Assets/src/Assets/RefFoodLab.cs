using UnityEngine;

public class RefFoodLab : SYVIRIO.RefBaseData
{
    public int maxXP;
    public int coin = 1; // 생산시 필요 코인
    public int coinPer = 1; // 레벨별 + 코인
    public int refFoodSpawnerId;
    public int maxLevel = 1;
}
