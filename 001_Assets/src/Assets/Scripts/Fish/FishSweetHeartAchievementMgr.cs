/*
 * Achievement manager for FishSweetHeartAchievement; all of its behavior is inherited.
 */
using UnityEngine;

[System.Serializable]
public class FishSweetHeartAchievementMgr : AchievementMgr<FishSweetHeartAchievement>
{
    
}
