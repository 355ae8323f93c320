/*
 * Lab row for a plant subject. Setup also shows the plant's sprite, and each value update shows
 * the food-flower speed multiplier taken from the tank's PlantLab. An upgrade spends hearts and
 * adds one XP.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class PlantLabSubjectContentsUI : LabSubjectContentsUI<PlantLabSubject> {
	[SerializeField]
	private Text m_genFoodTimeText;

	public override void SetLabSubject(PlantLabSubject labSubject) {
		base.SetLabSubject(labSubject);

		Image.sprite = GameMgr.Instance.LoadPlantSpriteClip(GameMgr.Instance.RefPlantSpawners.Get(labSubject.RefSpawnerId).spritePath);
	}

	// 먹이 꽃 피우는 속도 배율
	protected override void UpdateValue() {
		base.UpdateValue();

		// Two decimals, e.g. 1.3 shows as "x1.30".
		m_genFoodTimeText.text = string.Format("x{0:0.00}", GameMgr.Instance.TankUI.PlantLab.GetGenFoodTime(RefSubjectId));
	}

	protected override void Upgrade() {
		// Does nothing unless CanUpgarde is true. The cost is paid as a negative heart increment.
		if (!m_labSubject.CanUpgarde()) return;

		GameMgr.Instance.TankUI.IncHeartXP(-m_labSubject.UpgradeCoin(), true);
		GameMgr.Instance.TankUI.PlantLab.IncSubjectXP(RefSubjectId, 1);
	}
}
