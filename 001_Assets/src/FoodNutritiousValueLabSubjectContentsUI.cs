/*
 * Extends the food subject view for the nutritious-value subject, showing the current and next
 * food side by side with their values and how far XP has moved toward the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodNutritiousValueLabSubjectContentsUI : FoodLabSubjectContentsUI {
	[SerializeField]
	private Text m_genXPText2; 

	[SerializeField]
	private Text m_foodRatioText;

	[SerializeField]
	private Text m_foodRatioText2;

	[SerializeField]
	private Image m_image2;

	[SerializeField]
	private Text m_foodRatioTitleText; 

	public override void SetLabSubject(FoodLabSubject labSubject) {
		base.SetLabSubject(labSubject);

		m_foodRatioTitleText.text = GameMgr.Instance.MultiLang.GetString(37);
	}

	protected override void UpdateValue() {
		base.UpdateValue();

		switch (m_labSubject.RefSpawnerId) {
		case GameMgr.FOOD_LAB_ID_FOR_NUTRITIOUS_VALUE:
			Image.sprite = GameMgr.Instance.TankUI.FoodSprites[m_labSubject.Level];
			// Reads one entry past Level, so FoodSprites needs at least Level + 2 sprites.
			m_image2.sprite = GameMgr.Instance.TankUI.FoodSprites[m_labSubject.Level + 1];
			m_genXPText.text = string.Format("{0}:{1}", GameMgr.Instance.MultiLang.GetString(55), m_labSubject.Level + 1);
			m_genXPText2.text = string.Format("{0}:{1}", GameMgr.Instance.MultiLang.GetString(55), m_labSubject.Level + 2);
			
			float ratio = m_labSubject.FoodRatio;
			// With ratio 0.3 the current food shows 70% and the next 30%; {0:0} rounds to a whole
			// number.
			m_foodRatioText.text = string.Format("{0:0}%", ((1f - ratio) * 100f));
			m_foodRatioText2.text = string.Format("{0:0}%", (ratio * 100f));
			break;
		}	
	}
}
