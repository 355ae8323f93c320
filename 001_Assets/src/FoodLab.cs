/*
 * Reads food upgrade stats from this lab's subjects, looked up by ref lab id through GetSubject,
 * and falls back to a GameMgr minimum constant whenever no subject is found. FoodRecharger reads
 * the cap, XP and gen count from here each time it needs them.
 */
using UnityEngine;
using System;

[Serializable]
public class FoodLab : Lab<FoodLabSubject> {
	public int GetGenCount(int refLabId) {
		FoodLabSubject subject = GetSubject (refLabId);
		if (subject != null) {
			return subject.GenCount;
		}

		return 1;
	}

	public int GetMaxFood(int refLabId) {
		FoodLabSubject subject = GetSubject (refLabId);
		if (subject != null) {
			return subject.MaxFood;
		}

		return GameMgr.FOOD_LIMIT_MIN;
	}

	public int GetXP(int refLabId) {
		FoodLabSubject subject = GetSubject (refLabId);
		if (subject != null) {
			return subject.FoodEatXP;
		}

		return GameMgr.FOOD_XP_MIN;
	}

	public int GetNutritiousValue(int refLabId) {
		FoodLabSubject subject = GetSubject (refLabId);
		if (subject != null) {
			// Nutritious value is level plus one, so a level 0 subject gives 1.
			return subject.Level + 1;
		}

		return GameMgr.FOOD_NUTRITIOUS_VALUE_MIN;
	}

	/// <summary>
	/// Forwards the upgrade-availability flag to the tank UI.
	/// </summary>
	public override void CanLab(bool b) {
		GameMgr.Instance.TankUI.CanFoodLab = b;
	}
}
