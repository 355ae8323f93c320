/*
 * Tracks big-size achievements per spawner id.
 */
using UnityEngine;
using Firebase.Analytics;

[System.Serializable]
public class FishBigSizeAchievementMgr : AchievementMgr<FishBigSizeAchievement>
{
    public void RefreshBigSize(int refSpawnerId, float size)
    {
        var subject = GetSubject(refSpawnerId);
        // XP rises only when the size reaches the current MaxBigSize and XP is below its cap. The
        // event logs the new XP, so id 4 at XP 2 gives "FishBigSizeAchievement4:2".
        if (subject.MaxBigSize <= size && subject.XP < subject.GetMaxXP())
        {
            IncSubjectXP(refSpawnerId);

            FirebaseAnalytics.LogEvent(
              FirebaseAnalytics.EventSelectContent,
              new Parameter(
                FirebaseAnalytics.ParameterItemName,
                "FishBigSizeAchievement"+refSpawnerId+":"+subject.XP));
        }
    }
}
