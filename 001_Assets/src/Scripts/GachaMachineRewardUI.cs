/*
 * Reward popup for the gacha machine; it sets PauseAll while shown, and SetADReward fills and
 * opens it.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class GachaMachineRewardUI : MonoBehaviour {
	[SerializeField]
	private Image m_image;

	[SerializeField]
	private Text m_titleText;

	[SerializeField]
	private Text m_descText;

	[SerializeField]
	private Text m_takeRewardText;
	
	[SerializeField]
	private Text m_adText;

	private void Awake() {
		// The editor text serves as the lookup key and is replaced by its translation, so a second
		// pass would look up the translated text as a key.
		m_titleText.text = GameMgr.Instance.MultiLang.GetString(m_titleText.text);
		m_takeRewardText.text = GameMgr.Instance.MultiLang.GetString(m_takeRewardText.text);
		m_adText.text = GameMgr.Instance.MultiLang.GetString(m_adText.text);
	}

	private void OnEnable() {
		GameMgr.Instance.PauseAll = true;
	}

	private void OnDisable() {
		GameMgr.Instance.PauseAll = false;
	}

	public void SetADReward(Sprite sprite, int value) {
		m_image.sprite = sprite;
		m_descText.text = string.Format("x{0}", BigInteger.WithNumericUnit(value));
		gameObject.SetActive(true);
	}
}
