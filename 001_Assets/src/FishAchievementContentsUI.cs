/*
 * Achievement list entry for FishAchievement, using the base behavior unchanged.
 */
using UnityEngine;

public class FishAchievementContentsUI : AchievementContentsUI<FishAchievement>
{

}
