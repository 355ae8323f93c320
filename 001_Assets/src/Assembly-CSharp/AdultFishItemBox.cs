/*
 * An item box for an adult fish: it shows the spawner's adult sprite, and its target is the heart
 * icon. When it is collected, it adds adult-achievement XP and heart XP. RefFishSpawner must be
 * set before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class AdultFishItemBox : ItemBox
{
	[SerializeField] private SpriteRenderer	m_fishSpriteRender;

	public RefFishSpawner	RefFishSpawner	{ get; set; }

	// Use this for initialization
	new protected void Start()
	{
		base.Start();

		// 성체 물고기 이미지 설정
		m_fishSpriteRender.sprite			= Singleton<GameMgr>.Instance.LoadAdultFishSprite(RefFishSpawner);
	}
	
	/** 목표값 */
	public override Vector2 GetTarget()
	{
		return Singleton<GameMgr>.Instance.TankUI.HeartIconTransform.position;
	}
	
	/** 보상을 준다. */
	public override void GiveReward()
	{
		Singleton<GameMgr>.Instance.TankUI.RunHeartFx();	// 하트 습득 FX
        Singleton<GameMgr>.Instance.TankUI.FishAdultAchievementMgr.IncSubjectXP(RefFishSpawner.id, 1);			
        // The heart reward grows with the square of baseScore. For example, a baseScore of 3 gives
        // 3 × 3 × 10 = 90.
        Singleton<GameMgr>.Instance.TankUI.IncHeartXP(RefFishSpawner.baseScore * RefFishSpawner.baseScore * 10, false);

		//  성장가능 개체 수 갱신을 위해
		if (Singleton<GameMgr>.Instance.TankUI.FishAdultAchievementMgr.GetSubjectTotalXP(RefFishSpawner.id) == 1)
			Singleton<GameMgr>.Instance.TankUI.InternetMallMgr.Refresh();
	}
}
