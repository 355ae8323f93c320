/*
 * Fills the gauge with XP out of max XP and shows MaxAdult, formatted with a numeric unit, in a
 * localized reward string.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class FishAdultAchievementContentsUI : AchievementContentsUI<FishAdultAchievement>
{
    public override void SetAchievement(FishAdultAchievement achievement)
    {
        base.SetAchievement(achievement);
        m_guageBar.Value = achievement.XP;
        m_guageBar.MaxValue = achievement.GetMaxXP();
        m_SRewardText.text = string.Format(Singleton<GameMgr>.Instance.MultiLang.GetString(m_rewardTextIdx), SYVIRIO.BigInteger.WithNumericUnit(achievement.MaxAdult));
    }

    public override void DidClaim()
    {
        // The text is rebuilt from the current MaxAdult before base.DidClaim runs.
        m_SRewardText.text = string.Format(Singleton<GameMgr>.Instance.MultiLang.GetString(m_rewardTextIdx), SYVIRIO.BigInteger.WithNumericUnit(m_achievement.MaxAdult));
        base.DidClaim();
    }
}
