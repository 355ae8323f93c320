/*
 * Item box that flies to the food icon and adds food through the clamped FoodRecharger.Food
 * setter.
 */
using UnityEngine;

public class FoodItemBox : ItemBox {
	public int Food {
		get;
		set;
	}

	public override Vector2 GetTarget() {
		return GameMgr.Instance.TankUI.FoodIconTransform.position;
	}

	public override void GiveReward() {
		if (Food == 0) {
			// Food 0 means a random gift; the int Random.Range excludes GiftFoodMax.
			GameMgr.Instance.TankUI.FoodRecharger.Food += UnityEngine.Random.Range(GameMgr.Instance.TankUI.GiftFoodMin, GameMgr.Instance.TankUI.GiftFoodMax);
		} else {
			GameMgr.Instance.TankUI.FoodRecharger.Food += Food;
		}
	}
}
