/*
 * Runs the food factory tab: taps and timed auto steps from Update each advance a shared
 * FoodFactoryUI by 10% and play a cook clip, and a finished item rises, then flies to the food
 * icon and adds one food to the recharger. The in-progress item is created once, hidden and
 * reshown across visits, and replaced when it finishes. Coroutines run on TankUI, so flights keep
 * going after this tab is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactoryFoodTabContents : SYVIRIO.TabContents, UnityEngine.EventSystems.IPointerDownHandler
{
	#region MonoBehaviour function
	
	/// <summary>
	/// Resets the per-visit state: the cook clip phase, the auto speed and the gold snapshot that
	/// the cost gauge in Update compares against.
	/// </summary>
	void OnEnable()
	{
		SYVIRIO.Singleton<GameMgr>.Instance.GameMenuType = GameMgr.MenuType.FactoryFood;
		
		if( m_foodFactoryUI == null )
		{
			m_foodFactoryUI = createFoodFactoryUI() ;
		}
		else
		{
			m_foodFactoryUI.gameObject.SetActive( true ) ;
		}


		m_stepCount = 0 ;
		m_autoSpeed = 0 ;
		m_backGold = SYVIRIO.Singleton<GameMgr>.Instance.TankUI.Gold ;
		refreshAutoSpeedText() ;
		m_cookAnimation.gameObject.SetActive( true );
	}

	void refreshCostText()
	{
		m_autoSpeedCostText.text = string.Format("{0}", SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.GetString( 39 ) );	// 사실 cost 는 필요 없다. auto speedy 만 출력하면 됨.
	}

	void refreshAutoSpeedText()
	{
		refreshCostText() ;
		m_autoSpeedText.text = string.Format("{0}", SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.GetString( 38 ) );
	}

	/// <summary>
	/// Spawns the prefab under TankUI at the cook animation's position. Its sprite is FoodSprites
	/// indexed by the nutritious-value food lab level, so that level must be a valid index.
	/// </summary>
	FoodFactoryUI createFoodFactoryUI()
	{
		GameObject obj = GameObject.Instantiate(m_prefab);
		obj.transform.SetParent( SYVIRIO.Singleton<GameMgr>.Instance.TankUI.transform ) ;
		obj.transform.localPosition = m_cookAnimation.transform.localPosition;
		obj.transform.localScale = Vector3.one ;
		
		FoodFactoryUI foodFactoryUI = obj.GetComponent<FoodFactoryUI>();

		FoodLabSubject subject = SYVIRIO.Singleton<GameMgr>.Instance.TankUI.FoodLab.GetSubject( GameMgr.FOOD_LAB_ID_FOR_NUTRITIOUS_VALUE ) ;
		int level = subject.Level ;
		
		foodFactoryUI.Sprite = SYVIRIO.Singleton<GameMgr>.Instance.TankUI.FoodSprites[level] ;
		

		return foodFactoryUI ;
	}
	
	/// <summary>
	/// Hides the current item instead of destroying it, so OnEnable can show it again with its
	/// progress kept.
	/// </summary>
	void OnDisable()
	{
		if( m_foodFactoryUI != null )
		{
			m_foodFactoryUI.gameObject.SetActive( false ) ;
		}

		m_cookAnimation.gameObject.SetActive( false );
	}
	

	/// <summary>
	/// False when stored food, plus food being generated, plus items still in flight reaches
	/// MaxFood. For example, Food 8, FoodGenCount 1 and one item in flight against MaxFood 10 gives
	/// 10, which stops generation.
	/// </summary>
	bool CanGen
	{
		get
		{
			if( SYVIRIO.Singleton<GameMgr>.Instance.TankUI.FoodRecharger.Food 
			   + SYVIRIO.Singleton<GameMgr>.Instance.TankUI.FoodRecharger.FoodGenCount 
			   + m_delayFoodCount >= SYVIRIO.Singleton<GameMgr>.Instance.TankUI.FoodRecharger.MaxFood ) return false ;
			
			if( CostAuto > SYVIRIO.Singleton<GameMgr>.Instance.TankUI.Gold ){
				return false ;
			}

			return true ;
		}
	}
	

	void Update()
	{

		if( !CanGen ){
			return ;
		}

		m_elapsed += Time.deltaTime;
		// With m_autoSpeed 0 the interval is 1 second and one step fires; with 2 it is a third of
		// a second and three steps fire each time.
		float interval = 1.0f / ( m_autoSpeed + 1 ) ;

		if( m_elapsed >= interval ){
			int count = m_autoSpeed + 1 ;
			for( int i = 0 ; i < count ; ++i )
			{
				stepFoodFactory(new Vector2( Random.Range(-360, 360), Random.Range(-360, 360) ) ) ;
			}
			m_elapsed = 0.0f ;
		}


		// auto speed 를 위해 이제 1초 마다 필요한 돈을 계산하기로 한다.
		m_elapsedForAutoCost += Time.deltaTime;
		if( m_elapsedForAutoCost > 1.0f ){
			m_elapsedForAutoCost = 0.0f ;
			m_autoSpeedCostGuage.MaxValue = 1.0f ;
			m_autoSpeedCostGuage.Value = SYVIRIO.BigInteger.Ratio( SYVIRIO.Singleton<GameMgr>.Instance.TankUI.Gold, m_backGold ) ;
			refreshCostText() ;
		}
	}
	
	#endregion
	

	#region private method

	/// <summary>
	/// Shared by taps and auto steps. tabPos is in canvas coordinates and only sets where the
	/// finger effect starts.
	/// </summary>
	void stepFoodFactory(Vector2 tabPos)
	{
		if( m_foodFactoryUI == null )
		{
			return ;
		}

		if( m_stepCount == 0 ){
			m_cookAnimation.Play( "cook" ) ;
		}
		else			
		{
			m_cookAnimation.Play( "cook_right" ) ;
		}


		// Toggles between 0 and 1 so successive steps alternate the two cook clips.
		m_stepCount = (m_stepCount + 1) % 2 ;


		// The effect flies from the tap to the current item and, on landing, rotates whichever
		// item is current at that moment.
		SYVIRIO.Singleton<GameMgr>.Instance.TankUI.StartCoroutine(CoMoveFingerFx(tabPos, m_foodFactoryUI.transform.localPosition)) ;
		
		
		// 감질나게 하기 위해서 10% 씩 증가 시킨다.
		m_foodFactoryUI.Percent += 0.1f;

		
		// 완성 되었다면 움직이면서 완성
		if( m_foodFactoryUI.Percent >= 1 ){
			// The finished item is handed to CoMove before the field is replaced, so the old one
			// animates away while m_foodFactoryUI points at a fresh item.
			SYVIRIO.Singleton<GameMgr>.Instance.TankUI.StartCoroutine(CoMove( m_foodFactoryUI.gameObject ) ) ;
			
			// 새제품으로 바꿈.
			m_foodFactoryUI = createFoodFactoryUI();
		}

	}


	// 공장 이미지를 주욱 위로 올리기.
	System.Collections.IEnumerator CoMove( GameObject obj )
	{
		Vector3 backScale = obj.transform.localScale;
		
		// Picks a point up to 150 units left or right and 100 to 200 units above the item, then
		// snaps it with ConvertGridPosition.
		float x = Random.Range( obj.transform.localPosition.x - 150.0f, obj.transform.localPosition.x + 150.0f ) ;
		float y = Random.Range( obj.transform.localPosition.y + 100.0f, obj.transform.localPosition.y + 200.0f ) ;
		
		Vector3 up = new Vector3( x, y, 0.0f) ;
		up = SYVIRIO.Singleton<GameMgr>.Instance.ConvertGridPosition( up ) ;
		
		Vector3 goal = new Vector3( up.x, 150 - SYVIRIO.Singleton<GameMgr>.Instance.TankUI.CanvasRectSize().y/2, 0 ) ;
		
		float elapsed = 0.0f ;
		// While PauseAll is set, the loop yields without advancing elapsed, so the rise freezes.
		// The Slerp factor of ten times the frame time eases the item toward the point rather than
		// moving it at a constant rate.
		while( elapsed < 1.0f )
		{
			if( SYVIRIO.Singleton<GameMgr>.Instance.PauseAll ){
				yield return null ;
			}
			else{
				elapsed += Time.deltaTime ;
				obj.transform.localPosition = Vector3.Slerp(obj.transform.localPosition, up, Time.deltaTime * 10.0f) ;
				yield return null;
			}
		}
		
		SYVIRIO.Singleton<GameMgr>.Instance.TankUI.StartCoroutine( CoMoveAfterTouch( obj, SYVIRIO.Singleton<GameMgr>.Instance.TankUI.ScreenToCanvasRect( SYVIRIO.Singleton<GameMgr>.Instance.TankUI.FoodIconTransform.position ) ) ) ;
	}

	System.Collections.IEnumerator CoMoveFingerFx(Vector3 start, Vector3 goal)
	{
		GameObject obj = GameObject.Instantiate(m_prefabFingerFx);

		obj.transform.SetParent( SYVIRIO.Singleton<GameMgr>.Instance.TankUI.transform ) ;
		obj.transform.localPosition = start;
		obj.transform.localScale = Vector3.one ;

		float elapsed = 0.0f ;
		while( elapsed < 1.0f )
		{
			if( SYVIRIO.Singleton<GameMgr>.Instance.PauseAll ){
				yield return null ;
			}
			else{
				// Scaling by 5 makes the effect finish in about 0.2 seconds of unpaused time.
				elapsed += Time.deltaTime * 5.0f;
				obj.transform.localPosition = Vector3.Lerp(obj.transform.localPosition, goal, elapsed) ;
				yield return null ;
			}
		}

		m_foodFactoryUI.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, Random.Range(0, 360) ) ; 

		GameObject.Destroy( obj ) ;
	}
	
	System.Collections.IEnumerator CoMoveAfterTouch( GameObject obj, Vector3 goal )
	{
		// Counts the item from the start of its flight until its food is added, so CanGen treats
		// it as already produced.
		m_delayFoodCount ++ ;
		
		float elapsed = 0.0f ;
		while( elapsed < 1.0f )
		{
			if( SYVIRIO.Singleton<GameMgr>.Instance.PauseAll ){
				yield return null ;
			}
			else{
				elapsed += Time.deltaTime ;
				obj.transform.localPosition = Vector3.Lerp(obj.transform.localPosition, goal, elapsed) ;
				
				yield return null ;
			}
		}
		
		SYVIRIO.Singleton<GameMgr>.Instance.TankUI.FoodRecharger.Food += CanGen ? 1 : 1;
		GameObject.Destroy( obj ) ;

		

		m_delayFoodCount -- ;
	}
	#endregion
	

	#region `IPointerDownHandler` function

	/// <summary>
	/// Converts the press from screen to canvas coordinates, matching the canvas positions that
	/// auto steps pass in.
	/// </summary>
	void UnityEngine.EventSystems.IPointerDownHandler.OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		Vector2 pos = SYVIRIO.Singleton<GameMgr>.Instance.TankUI.ScreenToCanvasRect( eventData.position ) ;
		stepFoodFactory( pos ) ;
		
	}
	#endregion





	#region callbacked function

	public void OnClickAutoSpeed()
	{
		// A successful, rewarded video fills food to MaxFood; any other result leaves it
		// unchanged.
		SYVIRIO.Singleton<GameMgr>.Instance.TankUI.GoogleAdsManager.ShowRewardedVideo((GoogleAdsManager.Result result) =>
		{
			if (result.m_success && result.m_rewared) {
				SYVIRIO.Singleton<GameMgr>.Instance.TankUI.FoodRecharger.Food = SYVIRIO.Singleton<GameMgr>.Instance.TankUI.FoodRecharger.MaxFood;
			}
		});
	}

	#endregion

	///
	// 내부 변수 - 부팅시 연산
	///
	float m_elapsed = 0.0f ;
	FoodFactoryUI m_foodFactoryUI = null ;
	int m_autoSpeed = 0 ;
	int m_delayFoodCount = 0 ;
	int m_stepCount = 0 ;

	float m_elapsedForAutoCost = 0.0f ;
	SYVIRIO.BigInteger m_backGold = 0 ;

	int CostAuto
	{
		get
		{
			return m_autoSpeed ;
		}
	}
	
	///
	// 내부 변수 - 소스에서 정의
	///
	[SerializeField]
	private GameObject m_prefab = null ;
	
	[SerializeField]
	private GameObject m_prefabFingerFx = null ;
	
	[SerializeField]
	private UnityEngine.UI.Text m_autoSpeedText = null ;
	[SerializeField]
	private UnityEngine.UI.Text m_autoSpeedCostText = null ;
	[SerializeField]
	private SYVIRIO.GuageBar m_autoSpeedCostGuage ;
	[SerializeField]
	private Animation m_cookAnimation = null;

	[SerializeField]
	private SYVIRIO.Tab m_myTab = null ;
	[SerializeField]
	private SYVIRIO.TabManager m_bottomTabManager = null ;

}
