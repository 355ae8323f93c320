using System;
using UnityEngine;
using UnityEngine.UI;

/**
 * 카드보드의 카드 한 장
 * */
public class Card : MonoBehaviour
{
	[Serializable]
	public class Contents
	{
		public Image				m_image;		// 보상 이미지
		public Text					m_text;			// 보상 수치
		[NonSerialized]
		public Action<int>			m_onReward;		// 보상 주기(배율)
	}

	[SerializeField] private Contents	m_cardContents;

	public Contents CardContents { get { return m_cardContents; } }

	/// 앞면(내용) 보이기/감추기
	public void ShowContents(bool b)
	{
		m_cardContents.m_image.gameObject.SetActive(b);
		m_cardContents.m_text.gameObject.SetActive(b);
	}
}
