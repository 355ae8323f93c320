/*
 * Manager for adult-fish achievements, inheriting everything from AchievementMgr unchanged.
 */
using UnityEngine;

[System.Serializable]
public class FishAdultAchievementMgr : AchievementMgr<FishAdultAchievement>
{

}
