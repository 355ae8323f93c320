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

		return 50;
	}

	public int GetXP(int refLabId) {
		FoodLabSubject subject = GetSubject (refLabId);
		if (subject != null) {
			return subject.FoodEatXP;
		}

		return 1;
	}

	public int GetNutritiousValue(int refLabId) {
		FoodLabSubject subject = GetSubject (refLabId);
		if (subject != null) {
			return subject.Level + 1;
		}

		return 1;
	}

	public override void CanLab(bool b) {
		GameMgr.Instance.TankUI.CanFoodLab = b;
	}
}
