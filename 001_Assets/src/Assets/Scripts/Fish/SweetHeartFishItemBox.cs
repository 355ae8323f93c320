/*
 * An item box for a fish's heart: Start shows the sprite for its Gender, it flies toward the tank
 * UI heart icon, and its reward plays the heart effect, adds one achievement XP for the species
 * and grants heart XP.
 */
using UnityEngine;

public class SweetHeartFishItemBox : ItemBox 
{
	#region property
	
	public RefFishSpawner RefFishSpawner{ get; set ;}

	public GameMgr.Gender Gender{ get; set ;}

	#endregion properties


	#region member variable
	
	[SerializeField]
	private SpriteRenderer m_fishSpriteRender = null ;
	
	#endregion


	#region MonoBehaviour function
	
	protected void Start()
	{
		base.Start() ;
		m_fishSpriteRender.sprite = SYVIRIO.Singleton<GameMgr>.Instance.TankUI.GetGenderSprite( Gender ) ;
	}



	#endregion

	#region override
	
	public override Vector2 GetTarget()
	{
		return SYVIRIO.Singleton<GameMgr>.Instance.TankUI.HeartIconTransform.position ;
	}
	
	public override void GiveReward()
	{
		SYVIRIO.Singleton<GameMgr>.Instance.TankUI.RunHeartFx() ;

		SYVIRIO.Singleton<GameMgr>.Instance.TankUI.FishSweetHeartAchievementMgr.IncSubjectXP(RefFishSpawner.id, 1) ;


		// Heart XP is baseScore squared times 100, so a baseScore of 3 gives 900.
		SYVIRIO.Singleton<GameMgr>.Instance.TankUI.IncHeartXP(RefFishSpawner.baseScore * RefFishSpawner.baseScore * 100, false ) ;

	}

	#endregion
}
