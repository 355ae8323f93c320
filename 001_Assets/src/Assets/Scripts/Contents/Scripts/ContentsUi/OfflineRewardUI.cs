/*
 * On enable, works out the gold, hearts and food earned over RewardTime seconds away and shows
 * them; OnClickClaim adds them to the tank and hides the panel. RewardTime must be set before the
 * object is activated, because OnEnable reads it then. The back key also claims, through the
 * handler added to BackSpaceFunctors on enable and removed on disable.
 */
using UnityEngine;
using SYVIRIO;

public class OfflineRewardUI : MonoBehaviour 
{
	#region properties

	// 자리를 비운 시간(초)
	public float RewardTime{get; set; }

	#endregion


	#region private variables

	[SerializeField]
	private UnityEngine.UI.Text m_timeText = null ;
	[SerializeField]
	private UnityEngine.UI.Text m_goldText = null ;
	[SerializeField]
	private UnityEngine.UI.Text m_heartText = null ;
	[SerializeField]
	private UnityEngine.UI.Text m_foodText = null ;

	BigInteger m_gold = 0 ;
	BigInteger m_heart = 0 ;
	int m_food = 0 ;

	#endregion

	#region `MonoBehaviour` functions

	// 비운 시간만큼 수조가 벌었을 것: 물고기마다 분당 기본점수만큼 골드, 초당 하트 생성량만큼 하트, 먹이는 충전기대로
	void OnEnable()
	{
		Singleton<GameMgr>.Instance.BackSpaceFunctors.Add( OnClickClaim ) ;

		TankUI tankUI = Singleton<GameMgr>.Instance.TankUI ;
		// Only whole minutes count: 3725 s gives 62 minutes, so gold covers 62 minutes and the
		// time text reads 1:02.
		int minutes = (int)( RewardTime / 60 ) ;

		m_gold = 0 ;
		// Hearts use a fresh GetXP sum times whole seconds (3725 here), not the rate cached by the
		// system's Update.
		m_heart = tankUI.BreederXPGenSystem.GetXP() * (int)RewardTime ;
		foreach( FishUI fish in tankUI.Fishes )
		{
			m_gold += fish.RefFishSpawner.baseScore * minutes ;
		}
		// Food is capped by the room left. With max 10, food 7, gen time 60 s and count 1, this
		// gives min(3, 62) = 3.
		m_food = System.Math.Min( tankUI.FoodRecharger.MaxFood - tankUI.FoodRecharger.Food, (int)( RewardTime / tankUI.FoodRecharger.FoodGenTime ) * tankUI.FoodRecharger.FoodGenCount ) ;

		m_timeText.text = string.Format( "{0}:{1:00}", minutes / 60, minutes % 60 ) ;
		m_goldText.text = string.Format( "+{0}", m_gold.WithNumericUnit() ) ;
		m_heartText.text = string.Format( "+{0}", m_heart.WithNumericUnit() ) ;
		m_foodText.text = string.Format( "+{0}", m_food ) ;
	}

	void OnDisable()
	{
		Singleton<GameMgr>.Instance.BackSpaceFunctors.Remove( OnClickClaim ) ;
	}

	#endregion


	#region callbacked function

	// 보상 받고 닫기
	public void OnClickClaim()
	{
		TankUI tankUI = Singleton<GameMgr>.Instance.TankUI ;
		// The amounts were fixed in OnEnable. Hiding the panel here runs OnDisable, which removes
		// the back key handler.
		tankUI.Gold += m_gold ;
		tankUI.IncHeartXP( m_heart, true ) ;
		tankUI.FoodRecharger.Food += m_food ;

		this.gameObject.SetActive(false);
	}

	#endregion
}
