/*
 * Heart lab that forwards its availability flag to the tank UI's CanFishLab.
 */
using UnityEngine;
using SYVIRIO;

[System.Serializable]
public class FishHeartLab : Lab<FishHeartLabSubject>
{
    public override void CanLab(bool b)
    {
        Singleton<GameMgr>.Instance.TankUI.CanFishLab = b;
    }
}
