/*
 * Shows one mall item's reward icon and count, plus its condition list. SetMallContents must run
 * before the first Update, because Update reads m_mallContents. Each frame, Update shows either
 * the unlock button or the reward button depending on the lock state, and makes it clickable only
 * when the item is done. It rebuilds the condition text only when the shown lock state changes.
 * Both buttons pass this UI back to the callbacks given at setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

// 인터넷몰 상품 하나: 보상과 조건을 보이고, 버튼이 보상/잠금해제 콜백을 부른다
public class MallContentsUI : MonoBehaviour {
	[SerializeField]
	private Image m_rewardImage;
	[SerializeField]
	private Text m_rewardText;
	[SerializeField]
	private Text m_conditionText;
	[SerializeField]
	private Button m_rewardButton;
	[SerializeField]
	private Button m_unlockButton;

	private System.Action<MallContentsUI> m_onReward;
	private System.Action<MallContentsUI> m_onUnlock;
	private MallContents m_mallContents;
	private bool? m_textLocked;		// m_conditionText 이 잠금 해제 조건을 보이는지 (null: 아직 안 씀)

	public MallContents MallContents
	{
		get { return m_mallContents; }
	}

	public void SetMallContents(System.Action<MallContentsUI> onReward, System.Action<MallContentsUI> onUnlock, MallContents mallContents)
	{
		m_onReward = onReward;
		m_onUnlock = onUnlock;
		m_mallContents = mallContents;
		// Resetting to null forces the next Update to rewrite the condition text for the new
		// contents, even if the lock state is the same as before.
		m_textLocked = null;

		MallContents.Reward reward = mallContents.RewardFor;
		m_rewardText.text = string.Format("x{0}", reward.m_rewardCount);
		// Reward types not listed keep the image's current sprite. Each cast assumes the concrete
		// reward class matches its type, and throws InvalidCastException otherwise.
		switch(reward.m_rewardType)
		{
			case GameMgr.AchievementRewardType.Fish:
				m_rewardImage.sprite = Singleton<GameMgr>.Instance.LoadAdultFishSprite(((MallContents.RewardForFish)reward).RefFishSpawner);
				break;
			case GameMgr.AchievementRewardType.Decoration:
				m_rewardImage.sprite = Singleton<GameMgr>.Instance.LoadPlantSpriteClip(((MallContents.RewardForDecoration)reward).RefPlantSpawner.spritePath);
				break;
			case GameMgr.AchievementRewardType.Coin:
				m_rewardImage.sprite = Singleton<GameMgr>.Instance.TankUI.CoinSprite;
				break;
			case GameMgr.AchievementRewardType.BreederFame:
				m_rewardImage.sprite = Singleton<GameMgr>.Instance.TankUI.BreederLevelSprite;
				break;
		}
	}

	void Update()
	{
		// With no unlock callback, the reward button is always shown, even for a locked item.
		bool locked = m_mallContents.Lock && m_onUnlock != null;
		m_unlockButton.gameObject.SetActive(locked);
		m_rewardButton.gameObject.SetActive(!locked);
		m_unlockButton.interactable = m_mallContents.IsDone;
		m_rewardButton.interactable = m_mallContents.IsDone;
		// A null value differs from both true and false, so the first Update after setup always
		// writes the text; locked shows UnlockConditions, otherwise Conditions.
		if(m_textLocked != locked)
		{
			m_textLocked = locked;
			m_conditionText.text = ConditionText(locked ? m_mallContents.UnlockConditions : m_mallContents.Conditions);
		}
	}

	string ConditionText(List<MallContents.Condition> conditions)
	{
		var text = new System.Text.StringBuilder();
		foreach(var condition in conditions)
		{
			// The line label defaults to the enum name, and the value defaults to 0 for types not
			// listed.
			string name = condition.m_type.ToString();
			int value = 0;
			switch(condition.m_type)
			{
				case GameMgr.AchievementConditionType.CollectFish:
					var collect = (MallContents.CollectFishCondition)condition;
					// Only a nonzero spawner id gets the localized fish name; an id of 0 keeps the
					// enum name.
					if(collect.m_refFishSpawnerId != 0)
						name = Singleton<GameMgr>.Instance.MultiLang.GetString(collect.RefFishSpawner.nameStringId);
					value = collect.m_toCollectCount;
					break;
				case GameMgr.AchievementConditionType.Coin:
					value = ((MallContents.CoinCondition)condition).m_coin;
					break;
				case GameMgr.AchievementConditionType.Heart:
					value = ((MallContents.HeartCondition)condition).m_heart;
					break;
				case GameMgr.AchievementConditionType.BreederFame:
					value = ((MallContents.BreederFameCondition)condition).m_breederFame;
					break;
			}
			// Each condition gives one line ending in a newline, e.g. a coin condition of 500
			// gives "Coin x500".
			text.AppendFormat("{0} x{1}\n", name, value);
		}
		return text.ToString();
	}

	public void OnClickReward()
	{
		// onReward must be given at setup; unlike onUnlock, it is called without a null check.
		m_onReward(this);
	}

	public void OnClickUnlock()
	{
		if(m_onUnlock != null)
			m_onUnlock(this);
	}
}
