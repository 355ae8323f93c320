/*
 * Fills a generation achievement entry: the gauge shows XP against its maximum, and the reward
 * text is the localized format string with MaxGeneration inserted. The text is rebuilt on claim
 * before the base claim handling runs.
 */
using UnityEngine;
using SYVIRIO;

public class FishGenerationAchievementContentsUI : AchievementContentsUI<FishGenerationAchievement>
{
    public override void SetAchievement(FishGenerationAchievement achievement)
    {
        base.SetAchievement(achievement);
        m_guageBar.Value = achievement.XP;
        m_guageBar.MaxValue = achievement.GetMaxXP();
        m_SRewardText.text = string.Format(Singleton<GameMgr>.Instance.MultiLang.GetString(m_rewardTextIdx), achievement.MaxGeneration);
    }

    public override void DidClaim()
    {
        m_SRewardText.text = string.Format(Singleton<GameMgr>.Instance.MultiLang.GetString(m_rewardTextIdx), m_achievement.MaxGeneration);
        base.DidClaim();
    }
}
