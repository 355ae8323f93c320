/*
 * Food is the serializable state of one piece of food, and FoodEchoSystem spawns and tracks its
 * FoodUI views. Each view sits in one of two dictionaries mapping it to a deadline on m_time, a
 * clock that only runs while unpaused: m_foods for free food, m_ggymFoods for food taken by Ggym.
 * Free food past its deadline is destroyed; taken food past its deadline returns to m_foods with a
 * fresh timeout, and Eat consumes it or returns it early.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using SYVIRIO;

[Serializable]
public class Food {
	public int m_level;
	public SerializableVector2 m_pos;
	public SerializableVector2 m_goal;
	public float m_speed;
	public bool m_isBig;
	public float m_maxHp = 5f;
	public float m_hp = 5f;
	public int m_nutritiousValue = 1;
}


[Serializable]
public class FoodEchoSystem {
	[SerializeField]
	private GameObject m_prefab;
	private float m_time;
	[SerializeField]
	private float m_timeout = 10f;

	private Dictionary<FoodUI, float> m_foods = new Dictionary<FoodUI, float>();
	private Dictionary<FoodUI, float> m_ggymFoods = new Dictionary<FoodUI, float>();
	/// <summary>
	/// Entries are collected here during enumeration and removed afterwards, because changing a
	/// Dictionary while iterating it throws.
	/// </summary>
	private List<FoodUI> m_removal = new List<FoodUI>();
	

	public void Update() {
		if(GameMgr.Instance.PauseAll) {
			return;
		}
		
		m_time += Time.deltaTime;
		// Taken food is released first with deadline m_time + m_timeout, so the following pass
		// never removes it in the same frame.
		RemoveFromGgymWhenTimeout();
		RemoveFromFoodsWhenTimeout();
	}

	private void RemoveFromFoodsWhenTimeout() {
		foreach (KeyValuePair<FoodUI, float> pair in m_foods) {
			if (pair.Value < m_time) {
				m_removal.Add(pair.Key);
			}
		}

		foreach (FoodUI ui in m_removal) {
			RemoveFood(ui);
		}

		m_removal.Clear();
	}

	private void RemoveFromGgymWhenTimeout() {
		foreach (KeyValuePair<FoodUI, float> pair in m_ggymFoods) {
			if (pair.Value < m_time) {
				m_foods.Add(pair.Key, m_time + m_timeout);
				m_removal.Add(pair.Key);
			}
		}

		foreach (FoodUI ui in m_removal) {
			m_ggymFoods.Remove(ui);
		}

		m_removal.Clear();
	}

	public FoodUI CreateFood(Vector3 pos, Transform parent, int level, int nutritiousValue, int hp, bool isBig) {
		FoodUI food = LoadFood(GameMgr.Instance.TankUI.Tank.CreateFood(), parent);
		food.Food.m_level = level;
		food.Food.m_hp = hp;
		food.Food.m_maxHp = hp;
		food.Food.m_pos = pos;
		food.Food.m_nutritiousValue = nutritiousValue;
		food.Food.m_isBig = isBig;

		return food;
	}

	public FoodUI LoadFood(Food food, Transform parent) {
		GameObject obj = GameObject.Instantiate(m_prefab);
		obj.transform.SetParent(parent);
		// SetParent keeps world scale by default, so the scale is reset to one under the new
		// parent.
		obj.transform.localScale = Vector3.one;
		FoodUI foodUI = obj.GetComponent<FoodUI>();
		foodUI.Food = food;
		m_foods.Add(foodUI, m_time + m_timeout);

		return foodUI;
	}

	public FoodUI Ggym(Vector3 pos) {
		foreach (KeyValuePair<FoodUI, float> pair in m_foods) {
			FoodUI ui = pair.Key;
			// Picks the first entry in dictionary order within 300 local units, not the nearest;
			// the entry is removed inside the loop and the method returns before the enumerator
			// moves on.
			if (300 > Vector2.Distance(ui.transform.localPosition, pos)) {
				m_foods.Remove(ui);
				m_ggymFoods.Add(ui, m_time + m_timeout);
				return ui;
			}
		}

		return null;
	}

	public void RemoveFood(FoodUI ui) {
		m_ggymFoods.Remove(ui);
		m_foods.Remove(ui);
		GameMgr.Instance.TankUI.Tank.RemoveFood(ui.Food);
		GameObject.Destroy(ui.gameObject);
	}

	public void Eat(FoodUI food) {
		food.Hp--;
		if (food.Hp == 0f) {
			RemoveFood(food);
		} else {
			// Surviving food must still be in m_ggymFoods or the indexer throws; it goes back to
			// m_foods keeping its original deadline.
			float time = m_ggymFoods[food];
			m_ggymFoods.Remove(food);
			m_foods.Add(food, time);
		}
	}

	public void Clear() {
		foreach (KeyValuePair<FoodUI, float> pair in m_foods) {
			GameObject.Destroy(pair.Key.gameObject);
		}
		foreach (KeyValuePair<FoodUI, float> pair in m_ggymFoods) {
			GameObject.Destroy(pair.Key.gameObject);
		}

		m_foods.Clear();
		m_ggymFoods.Clear();
	}

}
