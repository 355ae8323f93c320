/*
 * Builds a shop list from a reference table and tracks whether each entry's conditions are met.
 * Refresh rebuilds the list from the table that GetMallType picks. Check recomputes IsDone against
 * the current tank state. GiveReward pays the costs and grants the reward, and Unlock opens an
 * entry. Both GetMallType and Refresh are virtual, so another mall type can choose its own table.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SYVIRIO;

/// <summary>
/// 인터넷 몰: 조건(물고기 모으기, 코인, 하트, 명성)을 채우면 보상을 주는 상품 목록.
/// 기본은 암거래몰이며 ref 테이블의 상품을 싣는다
/// </summary>
[Serializable]
public class InternetMall
{
	[JsonProperty]
	private List<MallContents> m_achievements = new List<MallContents>();

	// 잠금 해제한 상품 (Refresh 후에도 유지)
	private HashSet<string> m_unlocked = new HashSet<string>();

	[JsonIgnore]
	public List<MallContents> Achievements { get { return m_achievements; } }

	// 상품 목록이 다시 만들어진 횟수 (UI 갱신용)
	[JsonIgnore]
	public int RefreshNum { get; private set; }

	public virtual GameMgr.MallType GetMallType()
	{
		return GameMgr.MallType.BlackMall;
	}

	public virtual void Refresh()
	{
		m_achievements.Clear();
		RefreshNum++;

		// Only ParcelMall reads the parcel table; any other mall type reads the black-market
		// table.
		RefTable<RefInternetMall> refTable = GetMallType() == GameMgr.MallType.ParcelMall
			? Singleton<GameMgr>.Instance.RefParcelMall : Singleton<GameMgr>.Instance.RefBlackMall;

		foreach (RefInternetMall record in refTable.Records.Values)
		{
			MallContents.Reward reward = null;
			switch (record.rewardType)
			{
				case GameMgr.AchievementRewardType.Fish:
					reward = new MallContents.RewardForFish(record.rewardCount, record.rewardRefSpawnerId);
					break;
				case GameMgr.AchievementRewardType.Decoration:
					reward = new MallContents.RewardForDecoration(record.rewardCount, record.rewardRefSpawnerId);
					break;
				case GameMgr.AchievementRewardType.Coin:
					reward = new MallContents.RewardForCoin(record.rewardCount);
					break;
				case GameMgr.AchievementRewardType.BreederFame:
					reward = new MallContents.RewardForBreederFame(record.rewardCount);
					break;
			}
			// Records whose reward type is none of the four handled cases are skipped, and null
			// condition arrays become empty ones.
			if (reward != null)
			{
				AddMallContents(record.unlockConditions ?? new RefInternetMall.Condition[0],
				                record.conditions ?? new RefInternetMall.Condition[0],
				                reward);
			}
		}
	}

	protected MallContents AddMallContents(RefInternetMall.Condition[] unlockConditions, RefInternetMall.Condition[] conditions, MallContents.Reward reward)
	{
		MallContents mallContents = new MallContents();
		mallContents.SetRefAchievement(unlockConditions, conditions, reward, GetMallType());
		// Unlocked entries are remembered as JSON text. After Refresh, an entry regains its unlock
		// only when its serialized form matches a stored text.
		if (m_unlocked.Contains(JsonConvert.SerializeObject(mallContents)))
		{
			mallContents.Lock = false;
		}
		m_achievements.Add(mallContents);
		return mallContents;
	}

	// 잠겼으면 잠금 해제 조건, 아니면 구매 조건을 채웠는지
	public void Check()
	{
		foreach (MallContents mallContents in m_achievements)
		{
			mallContents.IsDone = IsDone(mallContents.Lock ? mallContents.UnlockConditions : mallContents.Conditions);
		}
	}

	private bool IsDone(List<MallContents.Condition> conditions)
	{
		TankUI tankUI = Singleton<GameMgr>.Instance.TankUI;
		// Each condition is ANDed into done, so an empty list counts as done and unhandled
		// condition types are ignored.
		bool done = true;
		foreach (MallContents.Condition condition in conditions)
		{
			switch (condition.m_type)
			{
				case GameMgr.AchievementConditionType.CollectFish:
					MallContents.CollectFishCondition collect = (MallContents.CollectFishCondition)condition;
					// Spawner id 0 means any fish: the count is every fish in the tank, one fish
					// is enough, and m_toCollectCount is ignored.
					if (collect.m_refFishSpawnerId == 0)
					{
						collect.m_collectedCount = tankUI.Fishes.Count;	// 아무 물고기나 판매
						done &= collect.m_collectedCount > 0;
					}
					else
					{
						// Otherwise at least m_toCollectCount matching fish are needed; for
						// example, having 2 when 3 are required leaves done false.
						collect.m_collectedCount = tankUI.GetFishRefIDCount(collect.m_refFishSpawnerId, 1f);	// 성체만
						done &= collect.m_collectedCount >= collect.m_toCollectCount;
					}
					break;
				case GameMgr.AchievementConditionType.Coin:
					done &= tankUI.Gold >= ((MallContents.CoinCondition)condition).m_coin;
					break;
				case GameMgr.AchievementConditionType.Heart:
					done &= tankUI.HeartXP >= ((MallContents.HeartCondition)condition).m_heart;
					break;
				case GameMgr.AchievementConditionType.BreederFame:
					done &= tankUI.BreederFame >= ((MallContents.BreederFameCondition)condition).m_breederFame;
					break;
			}
		}
		return done;
	}

	// 조건의 값(고른 물고기, 코인, 하트)을 치르고 보상을 준다
	public void GiveReward(MallContents mallContents)
	{
		TankUI tankUI = Singleton<GameMgr>.Instance.TankUI;
		foreach (MallContents.Condition condition in mallContents.Conditions)
		{
			switch (condition.m_type)
			{
				case GameMgr.AchievementConditionType.CollectFish:
					MallContents.CollectFishCondition collect = (MallContents.CollectFishCondition)condition;
					// Fish are paid with the ones picked into m_selectedFishes, not by the count
					// IsDone checked, and the selection is then cleared.
					foreach (FishUI fish in collect.m_selectedFishes)
					{
						tankUI.RemoveFish(fish);
					}
					collect.m_selectedFishes.Clear();
					break;
				case GameMgr.AchievementConditionType.Coin:
					tankUI.Gold -= ((MallContents.CoinCondition)condition).m_coin;
					break;
				case GameMgr.AchievementConditionType.Heart:
					// Hearts are spent through IncHeartXP with a negated amount, while coins come
					// straight off Gold; breeder fame is only a threshold here and is not spent.
					tankUI.IncHeartXP(-((MallContents.HeartCondition)condition).m_heart, true);
					break;
			}
		}
		mallContents.RewardFor.GiveReward();
		Check();
	}

	public void Unlock(MallContents mallContents)
	{
		mallContents.Lock = false;
		// Check runs afterwards so the newly unlocked entry is judged by its purchase conditions.
		m_unlocked.Add(JsonConvert.SerializeObject(mallContents));
		Check();
	}
}
