/*
 * Tracks generation achievements per spawner id.
 */
using UnityEngine;
using Firebase.Analytics;

[System.Serializable]
public class FishGenerationAchievementMgr : AchievementMgr<FishGenerationAchievement>
{
    public void RefreshGeneration(int refSpawnerId, int generation)
    {
        var subject = GetSubject(refSpawnerId);
        // XP rises only when the generation reaches the current MaxGeneration and XP is below its
        // cap. The event logs the new XP, so id 4 at XP 2 gives "FishGenerationAchievement:4:2".
        if (subject.MaxGeneration <= generation && subject.XP < subject.GetMaxXP())
        {
            IncSubjectXP(refSpawnerId);

            FirebaseAnalytics.LogEvent(
              FirebaseAnalytics.EventSelectContent,
              new Parameter(
                FirebaseAnalytics.ParameterItemName,
                "FishGenerationAchievement:"+refSpawnerId+":"+subject.XP));
        }
    }
}
