/*
 * Adds up a hearts-per-second rate from the fish in the tank and from completed achievement
 * rewards, then pays that rate into the tank's heart XP once per second. The rate is cached and
 * only recomputed on the first Update after CalcXP marks it stale. The class is a plain
 * Serializable object, not a MonoBehaviour, so something else must call Update each frame.
 */
using System;
using UnityEngine;
using SYVIRIO;

/// <summary>
/// Breeder XP(하트) 생성 시스템: 수조 물고기(어종 배양)와 업적 누적 완료가 초당 하트를 만든다
/// </summary>
[Serializable]
public class HeartGenSystem
{
	private BigInteger m_xp;			// 초당 하트
	/// <summary>
	/// Starts set, so the first unpaused Update computes the rate before anything is paid.
	/// </summary>
	private bool m_dirty = true;
	private float m_elapsedTime;

	public void Update()
	{
		// Returning before deltaTime is added means paused time earns nothing and is never paid
		// back later.
		if (Singleton<GameMgr>.Instance.PauseAll)
			return;

		if (m_dirty)
		{
			m_dirty = false;
			m_xp = GetXP();
		}

		m_elapsedTime += Time.deltaTime;
		if (m_elapsedTime < 1f)
			return;

		// Subtracting one keeps the leftover time. Frames of 0.6 s pay once at 1.2 s and carry 0.2
		// s. A single 2.5 s frame pays once, and the remaining 1.5 s pays on the following frames.
		m_elapsedTime -= 1f;
		if (m_xp > 0)
		{
			Singleton<GameMgr>.Instance.TankUI.IncHeartXP(m_xp, true);
		}
	}

	// 물고기, 배양, 업적이 바뀌면 다음 Update에서 다시 계산
	public void CalcXP()
	{
		m_dirty = true;
	}

	public BigInteger GetXP()
	{
		TankUI tankUI = Singleton<GameMgr>.Instance.TankUI;
		BigInteger xp = 0;
		foreach (FishUI fish in tankUI.Fishes)
		{
			xp += FishUI.GenXP2(fish.RefFishSpawner);
		}
		xp += GetXP(tankUI.FishAdultAchievementMgr);
		xp += GetXP(tankUI.FishBigSizeAchievementMgr);
		xp += GetXP(tankUI.FishSweetHeartAchievementMgr);
		xp += GetXP(tankUI.FishHatchingEggAchievementMgr);
		xp += GetXP(tankUI.FishGenerationAchievementMgr);
		return xp;
	}

	/// <summary>
	/// Sums each subject's completed reward count in one manager; GetXP adds that sum to the
	/// per-second total.
	/// </summary>
	private static BigInteger GetXP<T>(AchievementMgr<T> achievementMgr) where T : Achievement, new()
	{
		BigInteger xp = 0;
		foreach (T achievement in achievementMgr.Subjects.Values)
		{
			xp += achievement.GetTotalCompletedRewardCount();
		}
		return xp;
	}
}
