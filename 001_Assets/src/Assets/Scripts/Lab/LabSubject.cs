/*
 * Holds one lab subject's saved spawner id, XP and level, derives completion and a progress ratio
 * clamped to 0..1, and prices the next upgrade against TankUI.HeartXP.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using SYVIRIO;

[System.Serializable]
public class LabSubject
{
    [JsonIgnore]
    public bool IsDone
    {
        get
        {
            return Level >= GetMaxLevel();
        }
    }

    [JsonIgnore]
    public bool HaveRead { get; set; }

    [JsonProperty]
    public int RefSpawnerId { get; set; }
    [JsonProperty]
    public int XP { get; set; }
    public virtual int GetMaxXP()
    {
        return 1000;
    }
    [JsonProperty]
    public int Level { get; set; }
    public virtual int GetMaxLevel()
    {
        return 1;
    }

    [JsonIgnore]
    public float Progress
    {
        get
        {
            return Mathf.Clamp(((float)XP / (float)GetMaxXP()), 0.0f, 1.0f);
        }
    }

    /// <summary>
    /// Cost is (id + id * XP) cubed times (20 + XP squared); with id 2 and XP 1 that is 4 cubed
    /// times 21, which is 1344.
    /// </summary>
    public virtual BigInteger UpgradeCoin()
    {
        return BigInteger.Pow(RefSpawnerId + RefSpawnerId * XP, 3) * (20 + XP * XP);
    }

    public virtual bool CanUpgarde()
    {
        return (GameMgr.Instance.TankUI.HeartXP >= UpgradeCoin());
    }
}
