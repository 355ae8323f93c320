/*
 * Builds the parcel mall's record list on each refresh from the fish spawner table and the tank
 * state, on top of what the base mall adds.
 */
using UnityEngine;
using System;
using SYVIRIO;

[Serializable]
public class InternetParcelMall : InternetMall {

	public override void Refresh()
	{
		base.Refresh();

		AddMallContents(new RefInternetMall.Condition[0],
		                new RefInternetMall.Condition[0],
		                new MallContents.RewardForFish(1, 1));

		// Each species with nonzero adult XP offers its successor (key + 1). It needs fame equal
		// to the successor's baseScore squared times 30 (e.g. 4 gives 480), plus 3 fish of the
		// current species. A species with no successor adds nothing.
		foreach(var record in Singleton<GameMgr>.Instance.RefFishSpawners.Records)
		{
			if(Singleton<GameMgr>.Instance.TankUI.FishAdultAchievementMgr.GetSubjectTotalXP(record.Key) == 0)	continue;

			var refRight = Singleton<GameMgr>.Instance.RefFishSpawners.Get(record.Key + 1);
			if(refRight != null)
			{
				AddMallContents(new RefInternetMall.Condition[]{new RefInternetMall.Condition(){toCount = refRight.baseScore * refRight.baseScore * 30, type = GameMgr.AchievementConditionType.BreederFame}},
				                new RefInternetMall.Condition[]{new RefInternetMall.Condition(){toCount = 3, type = GameMgr.AchievementConditionType.CollectFish, refSpawnerId = record.Key}},
				                new MallContents.RewardForFish(1, refRight.id));
			}
		}

		// From tank level 3, a collect-any-fish entry pays coins; it starts at 0 and the UI sets
		// it from the fish chosen.
		if(Singleton<GameMgr>.Instance.TankUI.Tank.Level > 2)
		{
			var rewardForCoin = new MallContents.RewardForCoin(0);
			AddMallContents(new RefInternetMall.Condition[0],
			                new RefInternetMall.Condition[]{
								new RefInternetMall.Condition(){type = GameMgr.AchievementConditionType.CollectFish}
			                },
			                rewardForCoin).AlwaysHaveRead = true;
		}
	}

	public RefTable<RefInternetMall> GetRefInternetMall()
	{
		return Singleton<GameMgr>.Instance.RefParcelMall;
	}

	public override GameMgr.MallType GetMallType()
	{
		return GameMgr.MallType.ParcelMall;
	}
}
