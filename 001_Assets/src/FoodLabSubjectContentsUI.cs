/*
 * Shows one food lab subject in the upgrade list and performs its upgrade. SetLabSubject picks the
 * icon and label from RefSpawnerId, UpdateValue refreshes only the label, and Upgrade charges gold
 * before adding one XP through the tank's FoodLab. Ids matching no case leave the icon and label
 * untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class FoodLabSubjectContentsUI : LabSubjectContentsUI<FoodLabSubject> {
	[SerializeField]
	protected Text m_genXPText; 

	[SerializeField]
	private Text m_SRewardText; 

	private void Awake() {
		base.Awake();
		m_SRewardText.text = string.Format("");
	}

	public override void SetLabSubject(FoodLabSubject labSubject) {
		base.SetLabSubject(labSubject);

		// The XP subject keeps the base icon; only the gen-count and max-limit subjects swap
		// sprites.
		switch (m_labSubject.RefSpawnerId) {
		case GameMgr.FOOD_LAB_ID_FOR_GEN_COUNT:
			Image.sprite = GameMgr.Instance.TankUI.FoodSpeedSprite;
			m_genXPText.text = string.Format("{0}:{1}", GameMgr.Instance.MultiLang.GetString(48), m_labSubject.GenCount);
			break;
		case GameMgr.FOOD_LAB_ID_FOR_MAX_LIMIT:
			Image.sprite = GameMgr.Instance.TankUI.FoodMaxSprite;
			m_genXPText.text = string.Format("{0}:{1}", GameMgr.Instance.MultiLang.GetString(50), m_labSubject.MaxFood);
			break;
		case GameMgr.FOOD_LAB_ID_FOR_XP:
			m_genXPText.text = string.Format("{0}:{1}", GameMgr.Instance.MultiLang.GetString(76), BigInteger.WithNumericUnit(m_labSubject.FoodEatXP));
			break;
		}
	}

	protected override void UpdateValue() {
		base.UpdateValue();

		switch (m_labSubject.RefSpawnerId) {
		case GameMgr.FOOD_LAB_ID_FOR_GEN_COUNT:
			m_genXPText.text = string.Format("{0}:{1}", GameMgr.Instance.MultiLang.GetString(48), m_labSubject.GenCount);
			break;
		case GameMgr.FOOD_LAB_ID_FOR_MAX_LIMIT:
			m_genXPText.text = string.Format("{0}:{1}", GameMgr.Instance.MultiLang.GetString(50), m_labSubject.MaxFood);
			break;
		case GameMgr.FOOD_LAB_ID_FOR_XP:
			m_genXPText.text = string.Format("{0}:{1}", GameMgr.Instance.MultiLang.GetString(76), BigInteger.WithNumericUnit(m_labSubject.FoodEatXP));
			break;
		}
	}

	protected override void Upgrade() {
		// UpgradeCoin depends on current XP, so the cost is checked and deducted before
		// IncSubjectXP raises it.
		if (GameMgr.Instance.TankUI.Gold < m_labSubject.UpgradeCoin()) return;

		GameMgr.Instance.TankUI.Gold -= m_labSubject.UpgradeCoin();
		GameMgr.Instance.TankUI.FoodLab.IncSubjectXP(RefSubjectId, 1);
	}
}
