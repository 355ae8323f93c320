/*
 * Fills a scroll list with one entry per cash-shop record, using the store's price text when the
 * product query succeeds. A purchase runs in two asynchronous steps: the FenvoVo purchase web view
 * returns an invoice id, and a game-server coroutine then confirms it before a snail or crab is
 * spawned. A failure in either step shows a localized failure box.
 */
using SYVIRIO;
using FenvoVo;
using ThirdParty;
using UnityEngine;

// 캐시샵: RefCashShop 상품(달팽이, 게)을 싣고, 누르면 FenvoVo 결제 → 게임 서버 확인 → 지급
public class CashShopUI : MonoBehaviour {
    [SerializeField]
    private ScrollContents m_scrollContents;
    [SerializeField]
    private GameObject m_prefabCashShopContents;
    [SerializeField]
    private OkBoxWindowUI m_okBoxWindow;

    void OnEnable()
    {
        GameMgr.Instance.BackSpaceFunctors.Add(OnCloseClick);

        // Cleared on every open, before the product query refills the list.
        m_scrollContents.Clear();
        FenvoVoSDKMgr.Instance.GetProducts((b, products) =>
        {
            foreach (RefCashShop refCashShop in GameMgr.Instance.RefCashShop.Records.Values)
            {
                FenvoVoSDKMgr.ProductDetail product = null;
                // When the query fails or a sku has no product, the entry still appears, with an
                // empty price string.
                if (b)
                    products.TryGetValue(refCashShop.sku, out product);

                GameObject go = Instantiate(m_prefabCashShopContents);
                go.GetComponent<CashShopContentsUI>().SetCashShopContents(refCashShop, OnBuy, product != null ? product.PriceDesc : string.Empty);
                m_scrollContents.Add(go);
            }
        });
    }

    void OnDisable()
    {
        GameMgr.Instance.BackSpaceFunctors.Remove(OnCloseClick);
    }

    public void OnCloseClick()
    {
        SendMessageUpwards("OnCloseContents");
    }

    // 결제 웹뷰 → 서버 구매 확인 → 달팽이/게 지급
    private void OnBuy(CashShopContentsUI ui)
    {
        RefCashShop refCashShop = ui.RefCashShop;
        FenvoVoSDKMgr.Instance.OpenPurchaseProductBeginWebView(refCashShop.sku, (b, invoiceId) =>
        {
            if (!b)
            {
                ShowFailure();
                return;
            }
            // The coroutine runs on JCGSSDKMgr rather than this component, so disabling the shop
            // does not stop it.
            JCGSSDKMgr.Instance.StartCoroutine(JCGSSDKMgr.Instance.CoBuyItemForFenvoVo(refCashShop.sku, invoiceId, (result, sku) =>
            {
                // A non-zero result means the server did not confirm the purchase.
                if (result != 0)
                {
                    ShowFailure();
                    return;
                }
                switch (refCashShop.rewardType)
                {
                    // Rewards spawn at Vector3.zero, and any other reward type grants nothing
                    // here.
                    case GameMgr.AchievementRewardType.Snail:
                        GameMgr.Instance.TankUI.CreateSnail(Vector3.zero, GameMgr.Instance.RefSnailSpawners.Get(refCashShop.rewardRefSpawnerId));
                        break;
                    case GameMgr.AchievementRewardType.Crab:
                        GameMgr.Instance.TankUI.CreateCrab(Vector3.zero, GameMgr.Instance.RefCrabSpawners.Get(refCashShop.rewardRefSpawnerId));
                        break;
                }
            }));
        });
    }

    private void ShowFailure()
    {
        m_okBoxWindow.Text = GameMgr.Instance.MultiLang.GetString("PurchaseFailed");
        m_okBoxWindow.gameObject.SetActive(true);
    }
}
