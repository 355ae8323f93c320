/*
 * An ItemBox that targets the breeder fame icon's position; its reward adds XP to breeder fame,
 * or, when XP is 0, a random amount from m_minReward to m_maxReward inclusive (the int Range upper
 * bound is exclusive, hence the +1).
 */
using UnityEngine;

public class BreederFameItemBox : ItemBox {
    [SerializeField]
    private int m_minReward = 5;
    [SerializeField]
    private int m_maxReward = 10;
    public override Vector2 GetTarget()
    {
        return GameMgr.Instance.TankUI.BreederFameIconTransform.position;
    }

    public override void GiveReward()
    {
        if (XP == 0)
            GameMgr.Instance.TankUI.BreederFame += UnityEngine.Random.Range(m_minReward, m_maxReward + 1);
        else
            GameMgr.Instance.TankUI.BreederFame += XP;
    }

    public int XP
    {
        get;set;
    }
}
