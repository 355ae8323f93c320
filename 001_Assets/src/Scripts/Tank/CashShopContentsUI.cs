/*
 * Fills one cash shop entry from a RefCashShop record: the price label shows the caller's string,
 * and the reward type picks snail or crab spawner data for the sprite, title and description. A
 * click hands the entry back to the callback given at setup, so SetCashShopContents must run
 * before OnClick.
 */
using SYVIRIO;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CashShopContentsUI : MonoBehaviour {
    [SerializeField]
    private Image m_image;
    [SerializeField]
    private Text m_priceText;
    [SerializeField]
    private Text m_titleText;
    [SerializeField]
    private Text m_descText;

    /// <summary>
    /// Set by SetCashShopContents and invoked with this entry when clicked.
    /// </summary>
    private Action<CashShopContentsUI> m_onFunc;
    private RefCashShop m_refCashShop;

    public RefCashShop RefCashShop
    {
        get
        {
            return m_refCashShop;
        }
    }

    public void SetCashShopContents(RefCashShop refCashShop, Action<CashShopContentsUI> onFunc, string price)
    {
        m_onFunc = onFunc;
        m_refCashShop = refCashShop;
        m_priceText.text = price;

        // Reward types other than Snail and Crab leave the image and texts unchanged.
        switch (m_refCashShop.rewardType)
        {
            case GameMgr.AchievementRewardType.Snail:
                // The same rewardRefSpawnerId is looked up in the snail table here and in the crab
                // table below.
                RefSnailSpawner refSnailSpawner = GameMgr.Instance.RefSnailSpawners.Get(m_refCashShop.rewardRefSpawnerId);
                m_image.sprite = GameMgr.Instance.LoadSnailSprite(refSnailSpawner);
                m_titleText.text = GameMgr.Instance.MultiLang.GetString(refSnailSpawner.titleTextId);
                m_descText.text = GameMgr.Instance.MultiLang.GetString(refSnailSpawner.descTextId);
                break;
            case GameMgr.AchievementRewardType.Crab:
                RefCrabSpawner refCrabSpawner = GameMgr.Instance.RefCrabSpawners.Get(m_refCashShop.rewardRefSpawnerId);
                m_image.sprite = GameMgr.Instance.LoadCrabSprite(refCrabSpawner);
                m_titleText.text = GameMgr.Instance.MultiLang.GetString(refCrabSpawner.titleTextId);
                m_descText.text = GameMgr.Instance.MultiLang.GetString(refCrabSpawner.descTextId);
                break;
        }
    }
    public void OnClick()
    {
        m_onFunc(this);
    }
}
