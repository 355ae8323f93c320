using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * 카드보드: 카드 내용을 보여주고 뒤집어 섞은 뒤 한 장 고르게 한다.
 * 상태가 바뀔 때마다 EventCardBoard(State)를 위로 보낸다.
 * */
public class CardBoard : MonoBehaviour
{
	public enum State { Ready, ShowCardContents, CardShuffle, ToSelectCard, CardSelected }

	[SerializeField] private List<Card>	m_cards;					// 카드들
	[SerializeField] private float		m_showTime = 1.5f;			// 내용 보여주는 시간
	[SerializeField] private int		m_shuffleCount = 5;			// 섞는 횟수
	[SerializeField] private float		m_shuffleTime = 0.2f;		// 한 번 섞는 시간
	private bool						m_canSelect;

	public List<Card> Cards { get { return m_cards; } }
	public Card SelectedCard { get; private set; }

	void OnEnable()
	{
		SelectedCard = null;
		m_canSelect = false;
		SendMessageUpwards("EventCardBoard", State.Ready);
	}

	public void StartShuffle()
	{
		StartCoroutine(CoShuffle());
	}

	IEnumerator CoShuffle()
	{
		foreach(var card in m_cards)
			card.ShowContents(true);
		SendMessageUpwards("EventCardBoard", State.ShowCardContents);
		yield return new WaitForSeconds(m_showTime);

		foreach(var card in m_cards)
			card.ShowContents(false);
		for(int n = 0; n < m_shuffleCount && m_cards.Count > 1; ++n)
		{
			// 두 카드의 자리를 바꾼다
			int a = Random.Range(0, m_cards.Count);
			int b = (a + Random.Range(1, m_cards.Count)) % m_cards.Count;
			Card cardA = m_cards[a];
			Vector3 pos = cardA.transform.localPosition;
			cardA.transform.localPosition = m_cards[b].transform.localPosition;
			m_cards[b].transform.localPosition = pos;
			m_cards[a] = m_cards[b];
			m_cards[b] = cardA;

			SendMessageUpwards("EventCardBoard", State.CardShuffle);
			yield return new WaitForSeconds(m_shuffleTime);
		}

		m_canSelect = true;
		SendMessageUpwards("EventCardBoard", State.ToSelectCard);
	}

	/// 카드 클릭 (index: 보드 위 자리)
	public void OnClickCard(int index)
	{
		if(!m_canSelect)
			return;

		m_canSelect = false;
		SelectedCard = m_cards[index];
		SelectedCard.ShowContents(true);
		SendMessageUpwards("EventCardBoard", State.CardSelected);
	}
}
