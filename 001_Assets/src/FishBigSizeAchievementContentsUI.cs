/*
 * Fills a big-size achievement entry: the gauge shows XP against its maximum, and the reward text
 * is the localized format string with MaxBigSize inserted. The text is rebuilt on claim before the
 * base claim handling runs.
 */
using UnityEngine;
using SYVIRIO;

public class FishBigSizeAchievementContentsUI : AchievementContentsUI<FishBigSizeAchievement>
{
    public override void SetAchievement(FishBigSizeAchievement achievement)
    {
        base.SetAchievement(achievement);
        m_guageBar.Value = achievement.XP;
        m_guageBar.MaxValue = achievement.GetMaxXP();
        m_SRewardText.text = string.Format(Singleton<GameMgr>.Instance.MultiLang.GetString(m_rewardTextIdx), achievement.MaxBigSize);
    }

    public override void DidClaim()
    {
        m_SRewardText.text = string.Format(Singleton<GameMgr>.Instance.MultiLang.GetString(m_rewardTextIdx), m_achievement.MaxBigSize);
        base.DidClaim();
    }
}
