/*
 * Drives the internet mall screen and its parcel and black-market tabs. Each tab is a scroll list
 * of mall records built from prefab rows, and each row is handed the reward and unlock handlers
 * defined here. On enable, a list is rebuilt only when its mall's refresh counter has changed
 * since the last build. A record that needs fish first goes through the fish selector, whose close
 * callback calls the same handler again. On disable, finished records are marked read and the tank
 * state is saved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class InternetMallUI : MonoBehaviour {
	[SerializeField]
	private Text m_titleText;
	[SerializeField]
	private Text m_fishTabText;
	[SerializeField]
	private Text m_parcelTabText;
	[SerializeField]
	private Text m_blackMarketTabText;
	[SerializeField]
	private ScrollContents m_fishScrollContents;
	[SerializeField]
	private ScrollContents m_parcelScrollContents;
	[SerializeField]
	private ScrollContents m_blackMarketScrollContents;
	[SerializeField]
	private GameObject m_prefabObj;
	[SerializeField]
	private BoxWindowUI m_boxWindow;
	[SerializeField]
	private GameObject m_fishBadge;
	[SerializeField]
	private GameObject m_parcelBadge;
	[SerializeField]
	private GameObject m_blackMarketBadge;
	[SerializeField]
	private FishSelectorUI m_fishSelectorUI;
	[SerializeField]
	private FishUnlockInfoUI m_fishUnlockInfoUI;
	[SerializeField]
	private MovingText m_movingText;
	[SerializeField]
	private GachaMachineUI m_gachaMachineUI;
	[SerializeField]
	private float m_gachaRandomRatio = 1;
	[SerializeField]
	private float m_gachaRandomMax = 10;

	/// <summary>
	/// Refresh counters of each mall as of the last list build; Loading compares against them so it
	/// can skip lists that have not changed.
	/// </summary>
	private int m_parcelRefreshNum = 0;
	private int m_blackMarketRefreshNum = 0;

	void Awake()
	{
		m_titleText.text = Singleton<GameMgr>.Instance.MultiLang.GetString(m_titleText.text);
		m_fishTabText.text = Singleton<GameMgr>.Instance.MultiLang.GetString(m_fishTabText.text);
		m_parcelTabText.text = Singleton<GameMgr>.Instance.MultiLang.GetString(m_parcelTabText.text);
		m_blackMarketTabText.text = Singleton<GameMgr>.Instance.MultiLang.GetString(m_blackMarketTabText.text);

		// Stored one below the current counter so the first Loading sees a mismatch and builds the
		// list, e.g. a RefreshNum of 5 is stored as 4.
		m_parcelRefreshNum = Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.ParcelMall.RefreshNum - 1;
		m_blackMarketRefreshNum = Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.BlackMall.RefreshNum - 1;
	}

	void OnEnable()
	{
		Singleton<GameMgr>.Instance.BackSpaceFunctors.Add(OnCloseClick);

		// With false, every record, done or not, is marked unread while the screen is open.
		HaveReadMall(Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.BlackMall, false);
		HaveReadMall(Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.ParcelMall, false);
		Loading();
	}
	void OnDisable()
	{
		Singleton<GameMgr>.Instance.BackSpaceFunctors.Remove(OnCloseClick);
		// Here only completed records become read; unfinished ones stay unread.
		HaveReadMall(Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.BlackMall, true);
		HaveReadMall(Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.ParcelMall, true);

		// The save result is ignored.
		Singleton<GameMgr>.Instance.TankUI.Save((bool b)=> {});
	}

	void Update()
	{
		// Parcel and black-market badges follow the tank state every frame; the fish badge is
		// refreshed only when the box window closes.
		m_parcelBadge.SetActive(Singleton<GameMgr>.Instance.TankUI.CanParcelMall);
		m_blackMarketBadge.SetActive(Singleton<GameMgr>.Instance.TankUI.CanBlackMall);
	}

	void HaveReadMall(InternetMall mall, bool b)
	{
		// HaveRead becomes true only when b is true and the record is done; in every other case it
		// becomes false.
		foreach(var record in mall.Achievements)
		{
			if(record.IsDone && b)	record.HaveRead = true;
			else					record.HaveRead = false;
		}
	}

	void LoadingMall(InternetMall mall, ScrollContents scrollContents, System.Action<MallContentsUI> onSellFunc, System.Action<MallContentsUI> onUnlockFunc)
	{
		scrollContents.Clear();

		mall.Refresh();
		mall.Check();

		// Reorders records so completed ones come first, with each group keeping its original
		// order: [A open, B done, C open] becomes [B, A, C].
		var items = new List<MallContents>();
		var itemsPrev = new List<MallContents>();
		foreach(var record in mall.Achievements)
		{
			if(record.IsDone)	itemsPrev.Add(record);
			else				items.Add(record);
		}
		itemsPrev.AddRange(items);

		foreach(var record in itemsPrev)
		{
			var item = Instantiate(m_prefabObj);

			MallContentsUI ui = item.GetComponent<MallContentsUI>();
			ui.SetMallContents(onSellFunc, onUnlockFunc, record);

			scrollContents.Add(item);
		}
	}
	/// <summary>
	/// Rebuilds only a mall whose refresh counter has moved since the last build; the counter is
	/// stored before LoadingMall runs.
	/// </summary>
	void Loading()
	{
		if(Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.BlackMall.RefreshNum != m_blackMarketRefreshNum)
		{
			m_blackMarketRefreshNum = Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.BlackMall.RefreshNum;
			LoadingMall(Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.BlackMall, m_blackMarketScrollContents, OnGiveRewardBlackMall, null);
		}
		if(Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.ParcelMall.RefreshNum != m_parcelRefreshNum)
		{
			m_parcelRefreshNum = Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.ParcelMall.RefreshNum;
			LoadingMall(Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.ParcelMall, m_parcelScrollContents, OnGiveRewardParcelMall, OnUnlockParcelMall);
		}
	}

	public void OnCloseClick()
	{
		// Lets a parent component close this screen; if gacha capsules are pending, the fish bowl
		// is shown again.
		SendMessageUpwards("OnCloseContents");

		if(Singleton<GameMgr>.Instance.TankUI.FishBowl.GachaCapsuleCount > 0)
		{
			Singleton<GameMgr>.Instance.TankUI.FishBowl.gameObject.SetActive(true);
		}
	}

	public void OnClickCloseBoxWindow()
	{
		m_fishBadge.SetActive(Singleton<GameMgr>.Instance.TankUI.CanFishMall);
		m_parcelBadge.SetActive(Singleton<GameMgr>.Instance.TankUI.CanParcelMall);
		m_blackMarketBadge.SetActive(Singleton<GameMgr>.Instance.TankUI.CanBlackMall);

		m_boxWindow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true when it has opened the fish selector and the reward must wait. The selector's
	/// OnClose stores the choice in the condition and calls onGiveFunc again, and that second call
	/// falls through to the reward. Only the first CollectFish condition that still needs fish
	/// opens the selector; false means no condition needed a selection.
	/// </summary>
	private bool SelectCollectFish(MallContentsUI ui, bool autoCheck, System.Action<MallContentsUI> onGiveFunc)
	{
		foreach(var condition in ui.MallContents.Conditions)
		{
			if(condition.m_type == GameMgr.AchievementConditionType.CollectFish)
			{
				var cond = (MallContents.CollectFishCondition)condition;
				// A spawner id of 0 accepts any fish in any number. The selector opens only while
				// its own selection is empty, so the second call after a confirmed pick goes on to
				// the reward.
				if(cond.m_refFishSpawnerId == 0)
				{
					if(m_fishSelectorUI.SelectedFishes.Count == 0)
					{
						m_fishSelectorUI.FishType = 0;
						m_fishSelectorUI.ToSelectCount = 0;
						m_fishSelectorUI.OnClose = (okClose)=> {
							cond.m_selectedFishes.Clear();
							if(okClose)
							{
								cond.m_selectedFishes.AddRange(m_fishSelectorUI.SelectedFishes);
								// Coin rewards are recomputed as the sell value of the chosen
								// fish, e.g. fish worth 20 and 35 give 55 coins.
								if(ui.MallContents.RewardFor.m_rewardType == GameMgr.AchievementRewardType.Coin)
								{
									var rewardForCoin = (MallContents.RewardForCoin)ui.MallContents.RewardFor;
									rewardForCoin.m_rewardCount = 0;
									foreach(var fish in m_fishSelectorUI.SelectedFishes)
										rewardForCoin.m_rewardCount += fish.CoinToSell;
								}

								onGiveFunc(ui);
							}
						};
						m_fishSelectorUI.gameObject.SetActive(true);
						return true;
					}
				}
				else
				{
					// A specific species needs m_toCollectCount fish; the selector keeps opening
					// until both the condition and the selector hold that many.
					if(cond.m_selectedFishes.Count < cond.m_toCollectCount && m_fishSelectorUI.SelectedFishes.Count < cond.m_toCollectCount)
					{
						m_fishSelectorUI.FishType = cond.RefFishSpawner.id;
						m_fishSelectorUI.ToSelectCount = cond.m_toCollectCount;

						m_fishSelectorUI.OnClose = (okClose)=> {
							cond.m_selectedFishes.Clear();
							// The reward is requested again only when exactly the required count
							// was picked; any other close leaves the condition empty.
							if(okClose && m_fishSelectorUI.SelectedFishes.Count == cond.m_toCollectCount)
							{
								cond.m_selectedFishes.AddRange(m_fishSelectorUI.SelectedFishes);
								onGiveFunc(ui);
							}
						};

						// Preselects matching fish in tank order, skipping those with Age below 1,
						// up to the required count: with a count of 3 and five eligible fish, the
						// first three are taken.
						cond.m_selectedFishes.Clear();
						{
							foreach(var fish in Singleton<GameMgr>.Instance.TankUI.Fishes)
							{
								if(1 > fish.Age)
									continue;

								if(cond.RefFishSpawner.id != fish.RefFishSpawner.id)
									continue;

								if(cond.m_selectedFishes.Count < cond.m_toCollectCount)
									cond.m_selectedFishes.Add(fish);
							}
						}
						m_fishSelectorUI.gameObject.SetActive(true);
						return true;
					}
				}
			}
		}
		return false;
	}

	public void OnGiveRewardParcelMall(MallContentsUI ui)
	{
		if(ui.MallContents.IsDone == false)
			return;
		// A pending fish selection defers the reward, and the selector calls this method again.
		if(SelectCollectFish(ui, false, OnGiveRewardParcelMall))
			return;

		Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.ParcelMall.GiveReward(ui.MallContents);

		m_movingText.Value = Singleton<GameMgr>.Instance.MultiLang.GetString(86);

		// Gacha opens only when item boxes may spawn, a roll in [0, m_gachaRandomMax] falls below
		// m_gachaRandomRatio (about one in ten with the defaults 1 and 10), and the reward is a
		// fish.
		if(Singleton<GameMgr>.Instance.TankUI.CanSpawnItemBox == true)
		if(Random.Range(0, m_gachaRandomMax) < m_gachaRandomRatio)
		if(ui.MallContents.RewardFor.m_rewardType == GameMgr.AchievementRewardType.Fish)
		{
			var rewardForFish = (MallContents.RewardForFish)ui.MallContents.RewardFor;

			// The base score is the rewarded fish's baseScore times ten, e.g. 7 gives 70.
			m_gachaMachineUI.BaseScore = rewardForFish.RefFishSpawner.baseScore * 10;
			m_gachaMachineUI.gameObject.SetActive(true);
		}
	}

	public void OnUnlockParcelMall(MallContentsUI ui)
	{
		// Acts only on records that are both locked and done.
		if(ui.MallContents.Lock == false)
			return;

		if(ui.MallContents.IsDone == false)
			return;

		if(ui.MallContents.RewardFor.m_rewardType == GameMgr.AchievementRewardType.Fish)
		{
			var rewardFor = (MallContents.RewardForFish)ui.MallContents.RewardFor;

			m_fishUnlockInfoUI.ShowFishInfo(rewardFor.RefFishSpawner);
		}

		Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.ParcelMall.Unlock(ui.MallContents);

		m_movingText.Value = Singleton<GameMgr>.Instance.MultiLang.GetString(99);
	}

	public void OnGiveRewardBlackMall(MallContentsUI ui)
	{
		if(ui.MallContents.IsDone == false)
			return;
		// Defers the reward the same way as the parcel mall, but no gacha roll follows.
		if(SelectCollectFish(ui, true, OnGiveRewardBlackMall))
			return;

		Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.BlackMall.GiveReward(ui.MallContents);

		m_movingText.Value = Singleton<GameMgr>.Instance.MultiLang.GetString(87);
	}
}
