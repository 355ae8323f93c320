/*
 * Derives food stats and upgrade cost from a subject's XP and Level and its RefFoodLab row, which
 * is fetched lazily by RefSpawnerId and kept out of JSON.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using SYVIRIO;

[Serializable]
public class FoodLabSubject : LabSubject {
	[JsonIgnore]
	private RefFoodLab m_refFoodLab;

	[JsonIgnore]
	public int GenCount {
		get { return XP + 1; }
	}
	
	[JsonIgnore]
	public int MaxFood {
		// Scales with total progress XP + Level * maxXP; with maxXP 10, Level 2 and XP 3 that is
		// 23, giving FOOD_LIMIT_MIN + 115.
		get { return GameMgr.FOOD_LIMIT_MIN + (XP + Level * GetMaxXP()) * 5; }
	}

	[JsonIgnore]
	public int FoodEatXP {
		// Grows with the cube of XP: XP 4 adds 64.
		get { return GameMgr.FOOD_XP_MIN + XP * XP * XP; }
	}

	public override int GetMaxXP() {
		return RefFoodLab.maxXP;
	}

	public override int GetMaxLevel() {
		return RefFoodLab.maxLevel;
	}

	public override BigInteger UpgradeCoin() {
		 // Cost is coin * (1 + coinPer * progress), using the same progress count as MaxFood.
		 return RefFoodLab.coin + RefFoodLab.coin * RefFoodLab.coinPer * (XP + Level * GetMaxXP());
	}

	public override bool CanUpgarde() {
		return GameMgr.Instance.TankUI.Gold >= UpgradeCoin();
	}

	[JsonIgnore]
	public RefFoodLab RefFoodLab {
		get {
			// Cached on first read; the field is not serialized, so a loaded subject fetches it
			// again.
			if (m_refFoodLab == null) {
				m_refFoodLab = GameMgr.Instance.RefFoodLab.Get(RefSpawnerId);
			}
			return m_refFoodLab;
		}
	}

	[JsonIgnore]
	public float FoodRatio {
		// XP as a fraction of maxXP, e.g. 3 of 10 gives 0.3.
		get { return (float)XP / (float)GetMaxXP(); }
	}
}
