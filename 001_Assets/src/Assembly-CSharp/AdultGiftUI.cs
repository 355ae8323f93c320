/*
 * Runs a pick-a-card gift popup. Enabling it pauses the game, shows the bottom banner and resets
 * the ad multiplier to 3. From the second opening on, a one-in-three roll first shows an
 * interstitial that can raise the multiplier, and only then is the card board activated.
 * EventCardBoard handles card board states: on Ready it deals every card a different random reward
 * and then shuffles, and on CardSelected it shows the buttons. Closing pays the selected card
 * once. The ad button pays it times the multiplier after an interstitial, and the popup then
 * closes itself.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

/**
 * 성체의 선물
 * */
public class AdultGiftUI : MonoBehaviour
{
	/// 사운드 FX 타입
	private enum SoundFXType {
		ShowCardContents,
		CardShuffle,
		CardSelected
	}

	[Serializable]
	private class Desc
	{
		public GameMgr.ItemBoxType	m_type;
		public Sprite				m_sprite;
	};

	public FishUI			Fish	{ get; set; }                               // [프로퍼티]물고기

	[SerializeField] private Button         m_rewardButton;     // [버튼]보상 받기
	[SerializeField] private Button         m_ad10Button;       // [버튼]광고 X10
	[SerializeField] private CardBoard		m_cardBoard;        // [카테고리]카드보드
	[SerializeField] private Text           m_descText;         // [텍스트]설명
    [SerializeField] private AudioClip[]	m_audioClips;			// 오디오 클립
	[SerializeField] private AdultGiftADRewardUI	m_adRewardUI;           // 광고 X10 보상 요소
	/// <summary>
	/// Reward multiplier for the ad button. It is reset to 3 on each enable and raised by a watched
	/// or clicked interstitial.
	/// </summary>
	private int								m_adPer;                // 광고 배율
	/// <summary>
	/// Counts every enable and is never reset here, so it spans the component's lifetime.
	/// </summary>
	private int								m_adAppearedCount;              // 광고 등장 횟수
	
	[SerializeField] private Desc[] m_descs;

	void OnEnable()
	{
		Singleton<GameMgr>.Instance.PauseAll = true;
		Singleton<GameMgr>.Instance.TankUI.GoogleAdsManager.SetActiveBanner(AdPosition.Bottom, true);

		m_ad10Button.gameObject.SetActive(false);
		m_rewardButton.gameObject.SetActive(false);

		m_adPer = 3;
		m_adAppearedCount++;

		// 2번째 이상, 33% 확률로 show한다
		if(m_adAppearedCount >= 2 && UnityEngine.Random.Range(0,3) == 0){
			Singleton<GameMgr>.Instance.TankUI.GoogleAdsManager.ShowInterstitial((result) => {
				if(result.m_success)
				{
						// A shown ad adds one and a click adds another, so the multiplier ranges
						// from 3 to 5.
						m_adPer++;
					if(result.m_click)
						m_adPer++;
				}

				// The cards start only after the ad callback, so the deal waits for the
				// interstitial to end.
				m_cardBoard.gameObject.SetActive(true);
			});
		}
		else{
			m_cardBoard.gameObject.SetActive(true);
		}
	}

	void OnDisable()
	{
		Singleton<GameMgr>.Instance.PauseAll = false;
		Fish = null;
		m_cardBoard.gameObject.SetActive(false);
		Singleton<GameMgr>.Instance.TankUI.GoogleAdsManager.SetActiveBanner(AdPosition.Bottom, false);
	}

	private void SetInteractableButtons(bool b)
	{
		m_rewardButton.interactable = b;
		m_ad10Button.interactable = b;
	}

	public void OnCloseClick()
	{
		// This assumes a card has already been selected, and it pays the card's base value.
		m_cardBoard.SelectedCard.CardContents.m_onReward(1);
		gameObject.SetActive(false);
	}

	/**
	 * 광고X10 버튼 클릭시
	 * */
	public void OnClickAD10()
	{
		// Disabling both buttons first stops a second ad from being started while one is showing.
		SetInteractableButtons(false);

		Singleton<GameMgr>.Instance.TankUI.GoogleAdsManager.ShowInterstitial((result) => {
				
			if(result.m_success)
			{
				// Example: multiplier 4 with a click pays value × 5, and a failed ad still pays
				// value × 1.
				m_cardBoard.SelectedCard.CardContents.m_onReward(m_adPer + (result.m_click ? 1 : 0));
			}
			else {
				m_cardBoard.SelectedCard.CardContents.m_onReward(1);
			}
			gameObject.SetActive(false);
		});
	}

	#region 카드보드
	
	/// 카드보드 상태 변화 이벤트
	private void EventCardBoard(CardBoard.State state)
	{
		switch(state)
		{
			case CardBoard.State.Ready:
			{
				m_descText.text = string.Format("카드 뽑는 중...");

				m_ad10Button.gameObject.SetActive(false);
				m_rewardButton.gameObject.SetActive(false);
				
				List<Desc> descs = new List<Desc>();
				foreach(var entry in m_descs)
				{
					descs.Add(entry);
				}

				// Each picked Desc is removed from the pool, so no two cards share a type, and
				// m_descs needs at least as many entries as there are cards.
				for(int n = 0; n < m_cardBoard.Cards.Count; ++n)
				{
					var card = m_cardBoard.Cards[n];
					int r = UnityEngine.Random.Range(0, descs.Count);
					Desc pickDesc = descs[r];
					
					// 아이템 종류 및 보상 수치
					int value = 0;
					switch(pickDesc.m_type)
					{
                        case GameMgr.ItemBoxType.Heart:
							{
								value = 30 * UnityEngine.Random.Range(2, 0);
							}
							break;
						case GameMgr.ItemBoxType.Gold:
							{
								value = 30 * UnityEngine.Random.Range(2, 0);
							}
							break;
						case GameMgr.ItemBoxType.Food:
							{
								// Food cards always carry a fixed 5.
								value = 5;
							}
							break;
					}
					
					// 카드 정보
					card.CardContents.m_image.sprite = pickDesc.m_sprite;
					card.CardContents.m_text.text = string.Format("{0}", value);
					// pickDesc and value are declared inside the loop body, so each card's
					// callback captures its own pair.
					card.CardContents.m_onReward = (rewardPer) => {
						// 광고 X10 보상 UI 설정
						m_adRewardUI.SetADReward(pickDesc.m_type, value * rewardPer);
					};
					// 하나 뽑았으니 삭제
					descs.RemoveAt(r);
				}

				// 카드보드를 섞는다
				m_cardBoard.StartShuffle();
			}
			break;
			case CardBoard.State.ShowCardContents:
			{
				m_descText.text = string.Format("카드 섞는 중...");
				m_ad10Button.gameObject.SetActive(false);
				m_rewardButton.gameObject.SetActive(false);

				// The clip array is indexed by SoundFXType, so m_audioClips must hold the clips in
				// enum order.
				Singleton<GameMgr>.Instance.TankUI.SoundFX.clip = m_audioClips[(int)SoundFXType.ShowCardContents];
				Singleton<GameMgr>.Instance.TankUI.SoundFX.Play();
			}
			break;
			case CardBoard.State.CardShuffle:
			{
				// 섞는 소리 재생
				Singleton<GameMgr>.Instance.TankUI.SoundFX.clip = m_audioClips[(int)SoundFXType.CardShuffle];
				Singleton<GameMgr>.Instance.TankUI.SoundFX.Play();
			}
			break;
			case CardBoard.State.ToSelectCard:
			{
				m_descText.text = string.Format("카드를 선택하세요.");

				// 버튼들 감춰라
				m_ad10Button.gameObject.SetActive(false);
				m_rewardButton.gameObject.SetActive(false);
			}
			break;
			case CardBoard.State.CardSelected:
			{
				m_descText.text = string.Format("");

				// 버튼들 보여라
				SetInteractableButtons(true);
				// The label shows the base multiplier; the click bonus is decided only when the ad
				// ends.
				m_ad10Button.GetComponentInChildren<Text>(true).text = string.Format("광고\nx{0}", m_adPer);
				m_ad10Button.gameObject.SetActive(true);
				m_rewardButton.gameObject.SetActive(true);

				Singleton<GameMgr>.Instance.TankUI.SoundFX.clip = m_audioClips[(int)SoundFXType.CardSelected];
				Singleton<GameMgr>.Instance.TankUI.SoundFX.Play();
			}
			break;
		}
	}
	#endregion
}
