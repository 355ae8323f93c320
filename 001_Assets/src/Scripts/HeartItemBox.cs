/*
 * Item box aimed at the heart icon. It pays XP, or a random amount when XP is zero or negative.
 */
using UnityEngine;
using SYVIRIO;

public class HeartItemBox : ItemBox {
	[SerializeField]
	private int m_minReward = 10;
	[SerializeField]
	private int m_maxReward = 50;

	public BigInteger XP {
		get;
		set;
	}

	public override Vector2 GetTarget() {
		return GameMgr.Instance.TankUI.HeartIconTransform.position;
	}

	public override void GiveReward() {
		// Unity's int Random.Range excludes the max, so the defaults give 10 to 49 hearts.
		if (XP <= 0) {
			GameMgr.Instance.TankUI.IncHeartXP(UnityEngine.Random.Range(m_minReward, m_maxReward), true);
		} else {
			GameMgr.Instance.TankUI.IncHeartXP(XP, true);
		}
	}
}
