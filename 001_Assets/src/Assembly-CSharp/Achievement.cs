/*
 * Tracks progress toward a repeatable reward. XP builds up until it reaches GetMaxXP, and the
 * achievement is then claimable; the claimer subtracts one max and increments the completed count.
 * Subclasses override the max XP, reward type and reward counts, and the base class defaults to 1
 * XP for 5 coins.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;

[Serializable]
public class Achievement
{
	[JsonProperty]
	protected int	m_totalCompletedCount;

	/// is done?
	[JsonIgnore]
	public bool		IsDone { get { return XP >= GetMaxXP(); } }

	[JsonProperty]
	public int		RefSpawnerId	{ get; set; }

	[JsonProperty]
	public int		XP				{ get; set; }

	[JsonIgnore]
	public int		TotalCompletedCount {
		get { return m_totalCompletedCount; }
		// Clamping keeps the count non-negative and stops increments from overflowing int.
		set { m_totalCompletedCount = Mathf.Clamp(value, 0, 2000000000); }
	}

	/// 성취도 누적
	[JsonIgnore]
	public int		TotalXP {
		// Example: max 10, 3 completions and XP 4 give 34.
		get { return GetMaxXP() * TotalCompletedCount + XP; }
	}

	public Achievement()
	{
	}

	/// 보상 받기에 필요한 xp
	public virtual int GetMaxXP() {
        return 1;
    }

	/// 보상 타입
	public virtual GameMgr.AchievementRewardType	GetRewardType() {
		return GameMgr.AchievementRewardType.Coin;
    }

	/// 보상 수
	public virtual int GetRewardCount()
    {
		return 5;
    }

	/// 누적 완료시 보상 수
	public virtual int GetTotalCompletedRewardCount()
	{
		return 5;
	}


	/// 진행도
	[JsonIgnore]
	public float Progress {
        get { return Mathf.Clamp(((float)XP / (float)GetMaxXP()), 0, 1); }
	}
}
