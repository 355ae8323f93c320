/*
 * Runs the capsule gacha popup. Enabling it pauses the game, shows a bottom banner ad and fills
 * the tank with two random reward capsules and one empty capsule. OnClick removes a random capsule
 * and runs LoopGachaReward, which moves it to the reward spot and sets up the reward panel
 * buttons. The player then closes: directly, after an interstitial ad for a multiplied reward, or
 * via one ad-paid retry when the capsule was empty. OnCloseClick spawns the reward item box,
 * destroys every capsule and hides the popup, and OnDisable undoes the pause and banner.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System.Collections.Generic;
using SYVIRIO;
using Firebase.Analytics;

public class GachaMachineUI : MonoBehaviour
{
    #region static methods

    #endregion
    #region private constant
    /// <summary>
    /// Not used by any member of this class.
    /// </summary>
    enum SoundFXType
    {
        WaterSplash, LaunchingFish
    }
    #endregion

    #region private fields
    [SerializeField]
    Sprite m_emptyCapsuleSprite = null;

    [SerializeField]
    GameObject m_gachaFishPrefab = null;

    [SerializeField]
    GameObject m_gachaTank = default(GameObject);
    [SerializeField]
    ImageAnimator m_gachaImageAnimator = null;
    [SerializeField]
    Transform m_gachaRewardStartPivot = null;
    [SerializeField]
    Transform m_gachaRewardGoalPivot = null;

    [SerializeField]
    GachaMachineRewardUI m_gachaMachineRewardUI = null;

    [SerializeField]
    Button m_getRewardButton = null;
    [SerializeField]
    Button m_adButton = null;
    [SerializeField]
    Button m_againButton = null;

	[SerializeField]
	AudioClip[] m_audioClips = default(AudioClip[]);


    /// <summary>
    /// Reward pool for random capsules; AddGachaCapsuleRandom picks one entry uniformly.
    /// </summary>
    [SerializeField]
    Desc[] m_descs = default(Desc[]);
    #endregion

    #region private properties
    GachaCapsule m_selectedCapsule = null;
    /// <summary>
    /// True while a capsule is animating; OnClick ignores presses until LoopGachaReward clears it.
    /// </summary>
    bool m_doingEffect = false;
    /// <summary>
    /// Retries left this session. OnEnable resets it to 1, and the Again button shows only while it
    /// is above zero.
    /// </summary>
    int m_againCount = 0;
    #endregion

    #region public fields    
    #endregion

    #region public properties
    /// <summary>
    /// Scales the reward counts computed in AddGachaCapsuleRandom; set by other code before the
    /// popup is enabled.
    /// </summary>
    public int BaseScore
    {
        get; set;
    }
    List<GachaCapsule> m_gachaCapsules = new List<GachaCapsule>();

    public int GachaCapsuleCount
    {
        get
        {
            return m_gachaCapsules.Count;
        }
    }
    #endregion

    #region unity methods
    /// <summary>
    /// Sets PauseAll true once here, balanced by the single false in OnDisable, so the shared pause
    /// counter stays even.
    /// </summary>
    void OnEnable()
    {
        Singleton<GameMgr>.Instance.PauseAll = true;
        Singleton<GameMgr>.Instance.TankUI.GoogleAdsManager.SetActiveBanner(AdPosition.Bottom, true);
        m_doingEffect = false;
        m_againCount = 1;
        // Two random capsules and one empty one, so each draw has a one-in-three chance of the
        // empty capsule.
        AddGachaCapsuleRandom();
        AddGachaCapsuleRandom();
        AddGachaCapsule(GachaCapsule.Type.Nothing, 0, m_emptyCapsuleSprite);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GachaMachineUI", "OnEnable");
    }

    public void OnDisable()
    {
        Singleton<GameMgr>.Instance.PauseAll = false;
        Singleton<GameMgr>.Instance.TankUI.GoogleAdsManager.SetActiveBanner(AdPosition.Bottom, false);
    }
    #endregion

    #region private methods
    /// <summary>
    /// For BreederFame, Food, Gold and Heart the count is BaseScore times 10, 5, 100 or 1000.
    /// Example: BaseScore 3 and a Gold entry give 300. Other types keep the count set on the entry.
    /// Desc is a class, so this writes into the shared m_descs entry itself, and the new count
    /// stays on it for later draws.
    /// </summary>
    void AddGachaCapsuleRandom()
    {
        Desc desc = m_descs[Random.Range(0, m_descs.Length)];

        switch (desc.type)
        {
            case GachaCapsule.Type.BreederFame:
                desc.rewardCount = BaseScore * 10;
                break;

            case GachaCapsule.Type.Food:
                desc.rewardCount = BaseScore * 5;
                break;

            case GachaCapsule.Type.Gold:
                desc.rewardCount = BaseScore * 100;
                break;

            case GachaCapsule.Type.Heart:
                desc.rewardCount = BaseScore * 1000;
                break;
        }
        AddGachaCapsule(desc.type, desc.rewardCount, desc.sprite);
    }

    /// <summary>
    /// Spawns a capsule under the tank at its center with unit scale, gives it a one-sprite "idle"
    /// clip and its contents, and limits its movement to half the tank's width and height.
    /// </summary>
    void AddGachaCapsule(GachaCapsule.Type type, int count, Sprite sprite)
    {
        RectTransform tankRectTransform = m_gachaTank.GetComponent<RectTransform>();
        Vector2 distanceLimit = new Vector2(tankRectTransform.rect.width / 2f, tankRectTransform.rect.height / 2f);

        var fish = Instantiate(m_gachaFishPrefab);
        {
            fish.transform.SetParent(m_gachaTank.transform);
            fish.transform.localPosition = Vector3.zero;
            fish.transform.localScale = Vector3.one;
        }

        var spriteClip = new SpriteClip("idle", new Sprite[] { sprite}, 1f);        

        var gachaCapsule = fish.GetComponent<GachaCapsule>();
        gachaCapsule.ImageAnimator.ReLoadSpriteClips = new SpriteClip[] { spriteClip };
        gachaCapsule.SetContents(type, count);

        gachaCapsule.DistanceLimit = distanceLimit;

        m_gachaCapsules.Add(gachaCapsule);
    }
    #endregion

    #region public methods
    /// <summary>
    /// Draws one capsule at random and removes it from the list before the animation, so it can't
    /// be drawn again or destroyed by the cleanup loop in OnCloseClick.
    /// </summary>
    public void OnClick()
    {
        if (m_doingEffect == true)
        {
            return;
        }

        if(m_gachaCapsules.Count == 0)
        {
            return;
        }

        m_gachaImageAnimator.ChangeClip("press", 0.2f, "idle");

        int rand = Random.Range(0, m_gachaCapsules.Count);
        var target = m_gachaCapsules[rand];
        m_gachaCapsules.Remove(target);

        // The coroutine runs on TankUI, so its lifetime is tied to TankUI rather than to this
        // popup's GameObject.
        Singleton<GameMgr>.Instance.TankUI.StartCoroutine(LoopGachaReward(target, m_gachaCapsules.Count == 0));
    }

    /// <summary>
    /// per multiplies the capsule's contents. Example: 300 gold with per 2 spawns a 600-gold item
    /// box. An empty (Nothing) capsule matches no case, so no item box is made. It then destroys
    /// the chosen and remaining capsules, hides the reward panel and disables the popup, which
    /// triggers OnDisable.
    /// </summary>
    public void OnCloseClick(int per)
    {
        // Reads m_selectedCapsule, so this must come after LoopGachaReward has set it.
        int reward = (int)m_selectedCapsule.Contents * per;
        ItemBox itemBox = null;
        switch (m_selectedCapsule.ContentsType)
        {
            case GachaCapsule.Type.BreederFame:
                itemBox = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateBreederFameItemBox(Vector2.zero, reward, true);
                break;
            case GachaCapsule.Type.Gold:
                itemBox = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateGoldItemBox(Vector2.zero, reward, true);
                break;
            case GachaCapsule.Type.Food:
                itemBox = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateFoodItemBox(Vector2.zero, reward, true);
                break;
            case GachaCapsule.Type.Heart:
                itemBox = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateHeartItemBox(Vector2.zero, reward, true);
                break;
        }

        if(itemBox != null)
        {
            itemBox.transform.localScale = Vector3.one * 2;
            itemBox.MoveStop = true;
            itemBox.ReachGoalTime = 2f;
        }     

        Destroy(m_selectedCapsule.gameObject);
        m_selectedCapsule = null;

        foreach (var capsule in m_gachaCapsules)
        {
            Destroy(capsule.gameObject);
        }

        m_gachaCapsules.Clear();

        m_gachaMachineRewardUI.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GachaMachineUI", "OnCloseClick");
    }

    /// <summary>
    /// Buttons are disabled while an ad is showing so the player can't trigger a second ad or close
    /// at the same time.
    /// </summary>
    void SetButtonInterable(bool b)
    {
        m_getRewardButton.interactable = b;
        m_adButton.interactable = b;
        m_againButton.interactable = b;
    }

    /// <summary>
    /// Multiplier is 2 when the ad succeeds, 3 if the player also clicked it, and 1 if it fails, so
    /// the reward is still granted once.
    /// </summary>
    public void OnClickADReward()
    {
        SetButtonInterable(false);

        Singleton<GameMgr>.Instance.TankUI.GoogleAdsManager.ShowInterstitial((GoogleAdsManager.Result result) =>
        {
            if (result.m_success == true)
            {
                OnCloseClick(2 + (result.m_click ? 1 : 0));
            }
            else
            {
                OnCloseClick(1);
            }
        });
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GachaMachineUI", "OnClickADReward");
    }

    /// <summary>
    /// On success the empty capsule is destroyed and one retry used up; the buttons stay disabled
    /// until the next draw's LoopGachaReward re-enables them. On failure they are re-enabled so the
    /// player can choose again.
    /// </summary>
    public void OnClickAgain()
    {
        SetButtonInterable(false);

        Singleton<GameMgr>.Instance.TankUI.GoogleAdsManager.ShowInterstitial((GoogleAdsManager.Result result) =>
        {
            if (result.m_success == true)
            {
                m_gachaMachineRewardUI.gameObject.SetActive(false);
                Destroy(m_selectedCapsule.gameObject);
                m_againCount--;
            }
            else
            {
                SetButtonInterable(true);
            }
        });

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GachaMachineUI", "OnClickAgain");
    }

    /// <summary>
    /// The capsule first follows the start pivot for 0.5 s, then is stopped and moved in a straight
    /// line to the goal pivot. elapsed grows by twice the frame time, so the move takes about 0.5
    /// s. After the loop it snaps exactly onto the goal, because the last step can overshoot 1.
    /// </summary>
    System.Collections.IEnumerator LoopGachaReward(GachaCapsule gachaCapsule, bool finish)
    {
        m_doingEffect = true;
        gachaCapsule.FollowingTarget = m_gachaRewardStartPivot;
        yield return new WaitForSeconds(0.5f);
        gachaCapsule.MoveStop = true;


        var elapsed = 0f;
        while (elapsed < 1f)
        {
            elapsed += Time.deltaTime * 2;
            gachaCapsule.transform.position = Vector2.Lerp(m_gachaRewardStartPivot.position, m_gachaRewardGoalPivot.position, elapsed);
            yield return null;
        }

        gachaCapsule.transform.position = m_gachaRewardGoalPivot.position;
        m_selectedCapsule = gachaCapsule;

        SetButtonInterable(true);
        // The Again label shows the text from MultiLang entry 34 followed by the retries left,
        // such as "text(1)".
        m_againButton.GetComponentInChildren<Text>(true).text = string.Format("{0}({1})", Singleton<GameMgr>.Instance.MultiLang.GetString(34), m_againCount);
        // Again is offered only for an empty capsule with retries left, and the ad-multiplier
        // button only for a real reward.
        m_againButton.gameObject.SetActive(m_selectedCapsule.ContentsType == GachaCapsule.Type.Nothing && m_againCount > 0);
        m_adButton.gameObject.SetActive(m_selectedCapsule.ContentsType != GachaCapsule.Type.Nothing);

        m_gachaMachineRewardUI.SetADReward(gachaCapsule.ImageAnimator.CurSpriteClip.CurSprite, (int)gachaCapsule.Contents);
        m_gachaMachineRewardUI.gameObject.SetActive(true);
        m_doingEffect = false;
    }
    #endregion

    #region embedded classes
    [System.Serializable]
    class Desc
    {
        public GachaCapsule.Type type;
        public Sprite sprite;
        public int rewardCount;
    }
    #endregion
}
