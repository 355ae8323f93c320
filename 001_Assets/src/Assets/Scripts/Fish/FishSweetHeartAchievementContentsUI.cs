/*
 * Achievement list entry for FishSweetHeartAchievement; all of its behavior is inherited.
 */
using UnityEngine;

public class FishSweetHeartAchievementContentsUI : AchievementContentsUI<FishSweetHeartAchievement>
{

}
