using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

/**
 * 성체 획득 광고 보상
 * */
public class AdultGiftADRewardUI : MonoBehaviour {
	[SerializeField] private Image			m_image;						// 보상 이미지 출력
	[SerializeField] private Text			m_descText;						// 보상 수량 출력
	private GameMgr.ItemBoxType				m_itemBoxType;					// 아이템 박스 종류
	private int								m_itemBoxValue;					// 아이템 박스 밸류
	private ItemBox							m_itemBox;						// 보상 아이템

	/// enable 이벤트 처리
	void OnEnable()
	{
		// The game stays paused while this popup is active. Any way of hiding it resumes play
		// through OnDisable.
		Singleton<GameMgr>.Instance.PauseAll = true;
	}

	/// disable 이벤트 처리
	void OnDisable()
	{
		Singleton<GameMgr>.Instance.PauseAll = false;
	}

	/**
	 * 닫기 버튼 클릭시
	 * */
	public void OnCloseClick()
	{
        // Requires SetADReward to have run, since it releases the box that SetADReward froze.
        m_itemBox.MoveStop = false;
        m_itemBox = null;
		gameObject.SetActive(false);
	}

	/**
	 * 광고 보상 받았을때
	 * */
	public void SetADReward(GameMgr.ItemBoxType type, int value)
	{
		m_itemBoxType = type;
		m_itemBoxValue = value;
		m_descText.text = string.Format("x{0}", value);

		// 보상 아이템 생성
        m_itemBox = null;
		// Only Heart, Gold and Food create a box, and the lines below need one.
		switch(m_itemBoxType)
		{
			// 하트
			case GameMgr.ItemBoxType.Heart:
				m_itemBox = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateHeartItemBox(Vector2.zero, m_itemBoxValue, true);
				break;
			// 코인
			case GameMgr.ItemBoxType.Gold:
				m_itemBox = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateGoldItemBox(Vector2.zero, m_itemBoxValue, true);
				break;
			// 먹이
			case GameMgr.ItemBoxType.Food:
				m_itemBox = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateFoodItemBox(Vector2.zero, m_itemBoxValue, true);
				break;
		}
		
		// The box is spawned at the origin, enlarged threefold and held still until close. Its
		// sprite is copied into the popup image.
		m_itemBox.transform.localScale = Vector3.one * 3f;
		m_itemBox.MoveStop = true;
		m_image.sprite = m_itemBox.GetComponentInChildren<SpriteRenderer>().sprite;
		gameObject.SetActive(true);
	}
}
