/*
 * Holds the player's food stock and regenerates it over time. The cap, batch size and XP are read
 * live from the tank's FoodLab, so upgrades take effect at once; only the three private fields go
 * to JSON.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

[Serializable]
public class FoodRecharger {
	[JsonProperty]
	private float m_elapsedTime;

	[JsonProperty]
	private int m_foodBundle;

	[JsonProperty]
	private int m_food = 10;

	[JsonIgnore]
	public int MaxFood {
		get {
			return GameMgr.Instance.TankUI.FoodLab.GetMaxFood(GameMgr.FOOD_LAB_ID_FOR_MAX_LIMIT);
		}
	}

	[JsonIgnore]
	public int XP {
		get {
			return GameMgr.Instance.TankUI.FoodLab.GetXP(GameMgr.FOOD_LAB_ID_FOR_XP);
		}
	}

	[JsonIgnore]
	public int Food {
		get {
			return m_food;
		}

		set {
			// Clamps to 0..MaxFood; the field initializer and JSON load write m_food directly and
			// skip this clamp.
			m_food = Mathf.Clamp(value, 0, MaxFood);
		}
	}

	[JsonIgnore]
	public bool IsFoodBundle {
		get {
			return m_foodBundle >= MaxFoodBundle;
		}
	}

	[JsonIgnore]
	public int FoodBundle {
		get {
			return m_foodBundle;
		}
		set {
			m_foodBundle = value;
		}
	}

	[JsonIgnore]
	public int MaxFoodBundle {
		get {
			return 1000;
		}
	}

	[JsonIgnore]
	public float FoodGenTime {
		get {
			return GameMgr.FOOD_GEN_MAX_TIME;
		}
	}

	[JsonIgnore]
	public int FoodGenCount {
		get {
			return GameMgr.Instance.TankUI.FoodLab.GetGenCount(GameMgr.FOOD_LAB_ID_FOR_GEN_COUNT);
		}
	}

	[JsonIgnore]
	public float ElapsedTime {
		get {
			return m_elapsedTime;
		}
	}

	public void Update() {
		m_elapsedTime += Time.deltaTime;
		if (m_elapsedTime >= FoodGenTime) {
			// Subtracting keeps the overshoot: gen time 5 and elapsed 5.1 leaves 0.1. At most one
			// batch is added per call, however long the frame.
			m_elapsedTime -= FoodGenTime;
			Food += FoodGenCount;
		}
	}
}
