/*
 * Manager for hatching-egg achievements, inheriting everything from AchievementMgr unchanged.
 */
using UnityEngine;

[System.Serializable]
public class FishHatchingEggAchievementMgr : AchievementMgr<FishHatchingEggAchievement>
{

}
