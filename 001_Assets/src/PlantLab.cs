/*
 * Maps a plant spawner's lab subject to its food-flower speed multiplier, which is 1 when the
 * plant has no subject, and forwards lab availability to TankUI.CanPlantLab.
 */
using UnityEngine;
using SYVIRIO;

[System.Serializable]
public class PlantLab : Lab<PlantLabSubject>
{
    // 먹이 꽃 피는 속도 배율
    public float GetGenFoodTime(int refPlantSpawnerId)
    {
        PlantLabSubject subject = GetSubject(refPlantSpawnerId);
        if (subject != null)
        {
            return subject.GenFoodTime;
        }

        return 1f;
    }

    public override void CanLab(bool b)
    {
        Singleton<GameMgr>.Instance.TankUI.CanPlantLab = b;
    }
}
