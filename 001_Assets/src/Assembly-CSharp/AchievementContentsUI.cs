/*
 * Shows one achievement as a claimable row. SetAchievement must run first: it binds the
 * achievement and fills the gauge, texts, fish image and reward icon, and Update reads that
 * achievement every frame to enable the claim button only while IsDone. A click goes through
 * OnClickClaim to the parent BreederInfoUI. Claim pays the reward into TankUI by reward type,
 * consumes one max of XP, bumps the completion count, refreshes the row, recalculates breeder XP
 * and sends OnDidClaimAchievement up the hierarchy. Disabling the row saves TankUI.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

/**
 * 달성도 유아이
 * */
public class AchievementContentsUI<T> : MonoBehaviour where T : Achievement
{
	[SerializeField] protected Text			m_SRewardText;				// 보상 내용
	[SerializeField] private Text			m_totalCompltedTitleText;	// 누적 완료 제목
	[SerializeField] private Text			m_totalCompltedRewardText;	// 누적 완료 보상
	[SerializeField] private Image			m_rewardImage;
	[SerializeField] private Text			m_rewardCountText;
	[SerializeField] private Image			m_image;
	[SerializeField] protected GuageBar		m_guageBar;
	[SerializeField] private Button			m_claimButton;				// 보상 받기 버튼
	[SerializeField] protected int          m_rewardTextIdx = 72;		// 보상 문구 인덱스
	private Image							m_claimButtonImage;
	protected T								m_achievement;
	
	void Awake()
	{
		m_claimButtonImage = m_claimButton.GetComponent<Image>();
		// The claim button needs a child object named exactly "Text", or Find returns null and
		// Awake throws.
		m_claimButton.transform.Find("Text").GetComponent<Text>().text = Singleton<GameMgr>.Instance.MultiLang.GetString(87);
	}

	private void OnDisable()
	{
        // The save result is ignored, so a failed save goes unreported here.
        Singleton<GameMgr>.Instance.TankUI.Save((b) => { });
    }

	private void Update()
	{
		// If SetAchievement has not been called yet, m_achievement is null and this throws on
		// every frame.
		m_claimButton.interactable = m_achievement.IsDone;
		m_claimButtonImage.color = m_achievement.IsDone ? Color.green : Color.white;
	}

	/// 누적 완료 갱신
	private void refreshTotalCompleted()
	{
		m_totalCompltedTitleText.text		= string.Format(Singleton<GameMgr>.Instance.MultiLang.GetString(85), m_achievement.TotalCompletedCount);
		m_totalCompltedRewardText.text		= string.Format("+{0}/{1}", m_achievement.GetTotalCompletedRewardCount(), Singleton<GameMgr>.Instance.MultiLang.GetString(49));
		// The per-claim reward count goes through BigInteger.WithNumericUnit, so large counts get
		// a unit suffix.
		m_rewardCountText.text				= string.Format("x{0}", BigInteger.WithNumericUnit(m_achievement.GetRewardCount()));
	}

	public virtual void SetAchievement(T achievement)
	{
		m_achievement				= achievement;
		m_guageBar.Value			= achievement.XP;
		m_guageBar.MaxValue			= achievement.GetMaxXP();			

		m_image.sprite				= Singleton<GameMgr>.Instance.LoadAdultFishSprite(Singleton<GameMgr>.Instance.RefFishSpawners.Get(m_achievement.RefSpawnerId));
		// The localized string at m_rewardTextIdx is a format string, and the max XP is its {0}.
		m_SRewardText.text			= string.Format(Singleton<GameMgr>.Instance.MultiLang.GetString(m_rewardTextIdx), achievement.GetMaxXP());

		refreshTotalCompleted();
		// Reward types without a case keep whatever sprite the image already had.
		switch (m_achievement.GetRewardType())
        {
			case GameMgr.AchievementRewardType.Coin:
				m_rewardImage.sprite = Singleton<GameMgr>.Instance.TankUI.CoinSprite;
				break;
			case GameMgr.AchievementRewardType.Food:
				m_rewardImage.sprite = Singleton<GameMgr>.Instance.TankUI.FoodGiftSprite;					
				break;
			case GameMgr.AchievementRewardType.BreederFame:
				m_rewardImage.sprite = Singleton<GameMgr>.Instance.TankUI.BreederLevelSprite;					
				break;
		}
	}

	public T Achievement {
		get { return m_achievement; }
    }

    /** 보상 받는 버튼을 누른것만 온다.*/
    /// 보상 받기
    public void Claim()
	{
		// Reward types without a case pay nothing, but XP is still consumed below.
		switch(m_achievement.GetRewardType())
        {
			case GameMgr.AchievementRewardType.Coin:
				Singleton<GameMgr>.Instance.TankUI.Gold += m_achievement.GetRewardCount();
				break;
			case GameMgr.AchievementRewardType.Food:
				Singleton<GameMgr>.Instance.TankUI.FoodRecharger.Food += m_achievement.GetRewardCount();
				break;
			case GameMgr.AchievementRewardType.BreederFame:
				Singleton<GameMgr>.Instance.TankUI.BreederFame += m_achievement.GetRewardCount();
				break;
		}

		// Subtracting rather than zeroing keeps the surplus, so XP 7 with max 5 leaves 2, and the
		// row is not done until it reaches 5 again.
		m_achievement.XP -= m_achievement.GetMaxXP();
		m_achievement.TotalCompletedCount++;

		m_guageBar.Value		= m_achievement.XP;
		m_guageBar.MaxValue		= m_achievement.GetMaxXP();

		refreshTotalCompleted();

		Singleton<GameMgr>.Instance.TankUI.BreederXPGenSystem.CalcXP();
		DidClaim();
	}

	/// 보상받기 누르면 호출됨
	public virtual void DidClaim()
	{
		SendMessageUpwards("OnDidClaimAchievement");
	}

	/// 보상 받기 버튼 클릭했을때 호출됨
	public void OnClickClaim()
	{
        if (!m_achievement.IsDone)
            return;

		// This throws if no ancestor has a BreederInfoUI, because GetComponentInParent returns
		// null.
		GetComponentInParent<BreederInfoUI>().OnClaimAchievement(this);
    }
}
