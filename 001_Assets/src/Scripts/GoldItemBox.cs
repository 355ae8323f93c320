/*
 * Item box aimed at the gold icon. It pays Gold, or a random amount when Gold is 0.
 */
using UnityEngine;

public class GoldItemBox : ItemBox {
	[SerializeField]
	private int m_minReward = 10;
	[SerializeField]
	private int m_maxReward = 100;

	public int Gold {
		get;
		set;
	}

	public override Vector2 GetTarget() {
		return GameMgr.Instance.TankUI.GoldIconTransform.position;
	}

	public override void GiveReward() {
		// Unity's int Random.Range excludes the max, so the defaults give 10 to 99. A negative
		// Gold is added as it is.
		if (Gold == 0) {
			GameMgr.Instance.TankUI.Gold += UnityEngine.Random.Range(m_minReward, m_maxReward);
		} else {
			GameMgr.Instance.TankUI.Gold += Gold;
		}
	}
}
