/*
 * Steps the player through the tutorial panels in a fixed order, starting from the prologue. Each
 * OnFinishUI overload, chosen by the panel type passed in, hides that panel, shows the next one
 * and logs the step to Firebase Analytics. While the tutorial runs, TankUI's item box spawning,
 * offline reward and fish state generation are switched off. Item boxes come back after the
 * feeding step, and all three are back on after the last panel.
 */
using Firebase.Analytics;
using UnityEngine;

public class GameTutorialUI : MonoBehaviour
{
    [SerializeField]
    PrologueUI m_prologueUI = null;

    [SerializeField]
    HowToBuyFishUI m_howToBuyFishUI = null;

    [SerializeField]
    HowToUseFishBowlUI m_howToUseFishBowlUI = null;

    [SerializeField]
    HowToSeeFishInfoUI m_howToSeeFishInfoUI = null;

    [SerializeField]
    HowToFeedFishUI m_howToFeedFishUI = null;

    [SerializeField]
    HowToGrowthToAdultFishUI m_howToGrowthToAdultFishUI = null;

    [SerializeField]
    HowToSeeAdultFishInfoUI m_howToSeeAdultFishInfoUI = null;

    [SerializeField]
    HowToUseFishLabUI m_howToUseFishLabUI = null;

    [SerializeField]
    HowToReBuyFishUI m_howToReBuyFishUI = null;

    /// <summary>
    /// Turns off the tank's automatic events before the first panel shows, so they can't interrupt
    /// the tutorial.
    /// </summary>
    void OnEnable()
    {        
        SYVIRIO.Singleton<GameMgr>.Instance.TankUI.CanSpawnItemBox = false;
        SYVIRIO.Singleton<GameMgr>.Instance.TankUI.CanOfflineReward = false;
        SYVIRIO.Singleton<GameMgr>.Instance.TankUI.CanFishStateGen = false;

        m_prologueUI.gameObject.SetActive(true);
    }

    void OnFinishUI(PrologueUI ui)
    {
        ui.gameObject.SetActive(false);
        m_howToBuyFishUI.gameObject.SetActive(true);

        // The achievement unlock is attempted only when signed in; its result callback is ignored.
        if (SYVIRIO.Singleton<ThirdParty.GoogleAPIMgr>.Instance.IsLogin)
        {
            SYVIRIO.Singleton<ThirdParty.GoogleAPIMgr>.Instance.UnlockAchievement("YOUR_BEGINNER_ACHIEVEMENT_ID", (b) => { });            
        }

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GameTutorialUI", "PrologueUI");
    }

    void OnFinishUI(HowToBuyFishUI ui)
    {
        ui.gameObject.SetActive(false);
        m_howToUseFishBowlUI.gameObject.SetActive(true);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GameTutorialUI", "HowToBuyFishUI");
    }

    void OnFinishUI(HowToUseFishBowlUI ui)
    {
        ui.gameObject.SetActive(false);
        m_howToSeeFishInfoUI.gameObject.SetActive(true);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GameTutorialUI", "HowToUseFishBowlUI");

    }

    void OnFinishUI(HowToSeeFishInfoUI ui)
    {
        ui.gameObject.SetActive(false);
        m_howToFeedFishUI.gameObject.SetActive(true);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GameTutorialUI", "HowToSeeFishInfoUI");

    }

    void OnFinishUI(HowToFeedFishUI ui)
    {
        ui.gameObject.SetActive(false);
        m_howToGrowthToAdultFishUI.gameObject.SetActive(true);

        // Item boxes are turned back on from this step, while offline rewards and fish state
        // generation stay off until the end.
        SYVIRIO.Singleton<GameMgr>.Instance.TankUI.CanSpawnItemBox = true;
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GameTutorialUI", "HowToFeedFishUI");

    }

    void OnFinishUI(HowToGrowthToAdultFishUI ui)
    {
        ui.gameObject.SetActive(false);
        m_howToSeeAdultFishInfoUI.gameObject.SetActive(true);

        if (SYVIRIO.Singleton<ThirdParty.GoogleAPIMgr>.Instance.IsLogin)
        {
            SYVIRIO.Singleton<ThirdParty.GoogleAPIMgr>.Instance.UnlockAchievement("YOUR_GROWTH_ADULT_ACHIEVEMENT_ID", (b) => { });
        }

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GameTutorialUI", "HowToGrowthToAdultFishUI");
    }

    void OnFinishUI(HowToSeeAdultFishInfoUI ui)
    {
        ui.gameObject.SetActive(false);
        m_howToUseFishLabUI.gameObject.SetActive(true);

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GameTutorialUI", "HowToSeeAdultFishInfoUI");
    }

    void OnFinishUI(HowToUseFishLabUI ui)
    {
        ui.gameObject.SetActive(false);
        m_howToReBuyFishUI.gameObject.SetActive(true);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GameTutorialUI", "HowToUseFishLabUI");
    }

    /// <summary>
    /// Last step: it opens no further panel and turns on all three tank features again.
    /// </summary>
    void OnFinishUI(HowToReBuyFishUI ui)
    {
        ui.gameObject.SetActive(false);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, "GameTutorialUI", "HowToReBuyFishUI");

        SYVIRIO.Singleton<GameMgr>.Instance.TankUI.CanSpawnItemBox = true;
        SYVIRIO.Singleton<GameMgr>.Instance.TankUI.CanOfflineReward = true;
        SYVIRIO.Singleton<GameMgr>.Instance.TankUI.CanFishStateGen = true;
    }
}
