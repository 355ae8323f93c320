/*
 * Achievement list entry for hatching-egg achievements, with no behavior beyond the base.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishHatchingEggAchievementContentsUI : AchievementContentsUI<FishHatchingEggAchievement>
{
}
