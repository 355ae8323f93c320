using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class PlantLabSubject : LabSubject
{
    // 먹이 꽃 피는 속도 배율 (XP 하나당 +0.1)
    [JsonIgnore]
    public float GenFoodTime
    {
        get { return 1f + (XP + Level * GetMaxXP()) * 0.1f; }
    }

    public override int GetMaxXP()
    {
        return 10;
    }
}
