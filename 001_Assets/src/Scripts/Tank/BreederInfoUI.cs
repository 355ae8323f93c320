/*
 * Drives the breeder info panel: while enabled it registers a back-key handler, pauses the game,
 * fills a scroll list with fish achievement entries over several frames, and shows the Google and
 * FenvoVo sign-in state. Sign-in buttons either start a login and then link the resulting token
 * through JCGSSDKMgr or, when already logged in, open a confirmation that may save before logging
 * out. Food reward claims ask for confirmation first when the reward would exceed the food cap.
 * OnDisable undoes the back-key registration and the pause that OnEnable set up.
 */
using UnityEngine;
using UnityEngine.UI;
using ThirdParty;
using FenvoVo;
using SYVIRIO;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class BreederInfoUI : MonoBehaviour
{
    [SerializeField]
    private Text m_breederTabText;
    [SerializeField]
    private Text m_fishTabText;
    [SerializeField]
    private Text m_pictureText;
    [SerializeField]
    private Text m_creditText;
    [SerializeField]
    private Text m_cloudSaveText;

    [SerializeField]
    private PictureUI m_pictureUI;
    [SerializeField]
    private DecorationEditorUI m_decorationEditorUI;
    [SerializeField]
    private CreditInfoUI m_creditUI;
    [SerializeField]
    private SYVIRIO.ScrollContents m_fishLabSubjectScrollContents;
    [SerializeField]
    private GameObject m_prefabFishAdultAchievement;
    [SerializeField]
    private GameObject m_prefabFishSweetHeartAchievement;
    [SerializeField]
    private GameObject m_prefabFishHatchingEggAchievement;
    [SerializeField]
    private GameObject m_prefabFishBigSizeAchievement;
    [SerializeField]
    private GameObject m_prefabFishGenerationAchievement;
    [SerializeField]
    private BoxWindowUI m_boxWindow;
    [SerializeField]
    private YesNoBoxWindowUI m_yesNoBoxWindow;
    [SerializeField]
    private OkBoxWindowUI m_okBoxWindow;
    [SerializeField]
    private GameObject m_fishBadge;
    [SerializeField]
    private MovingText m_movingText;
    [SerializeField]
    private GameObject m_fenvovoCotainer;

    [SerializeField]
    private Text m_signinWithGoogleText;
    [SerializeField]
    private Text m_signinWithFenvoVoText;
    /// <summary>
    /// Selects which SDK sessions Logout ends; the JCGSSDKMgr session is ended for every value.
    /// </summary>
    private enum LogoutSNSType
    {
        All,
        Google,
        FenvoVo
    }
    /// <summary>
    /// Captions are set once from the string table when the object wakes, not on each enable.
    /// </summary>
    void Awake()
    {
        m_fishTabText.text = GameMgr.Instance.MultiLang.GetString(75);
        m_breederTabText.text = GameMgr.Instance.MultiLang.GetString(69);
        m_pictureText.text = GameMgr.Instance.MultiLang.GetString(40);
        m_creditText.text = GameMgr.Instance.MultiLang.GetString(43);
        m_cloudSaveText.text = GameMgr.Instance.MultiLang.GetString(42);

    }
    private void OnEnable()
    {
        // Registered here and removed in OnDisable, so the back key closes this panel only while
        // it is open.
        GameMgr.Instance.BackSpaceFunctors.Add(OnCloseClick);

        GameMgr.Instance.PauseAll = true;


        // 물고기 연구실 설정
        m_fishLabSubjectScrollContents.Clear();
        // The list is cleared first because it is rebuilt on every enable; the coroutine then adds
        // entries one per frame.
        StartCoroutine(LoadingFishLabSubjects());

        // The same two strings label the logged-in and logged-out states, and the FenvoVo
        // container is visible only while that SDK reports a login.
        m_signinWithFenvoVoText.text = (FenvoVoSDKMgr.Instance.IsLogin()) ? GameMgr.Instance.MultiLang.GetString(129) : GameMgr.Instance.MultiLang.GetString(130);

        m_signinWithGoogleText.text = (GoogleAPIMgr.Instance.IsLogin) ? GameMgr.Instance.MultiLang.GetString(129) : GameMgr.Instance.MultiLang.GetString(130);
        m_fenvovoCotainer.SetActive(FenvoVoSDKMgr.Instance.IsLogin());

        // Builds flagged for FenvoVo hide the whole Google sign-in row by deactivating the label's
        // parent.
        if(GameMgr.Instance.BUILD_FOR_FENVOVO)
        {
            m_signinWithGoogleText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_signinWithGoogleText.transform.parent.gameObject.SetActive(true);

        }
    }
    private void OnDisable()
    {
        GameMgr.Instance.BackSpaceFunctors.Remove(OnCloseClick);
        GameMgr.Instance.PauseAll = false;
    }

    private void Update()
    {
        // Polled every frame so the badge follows achievement state without a callback.
        m_fishBadge.gameObject.SetActive(GameMgr.Instance.TankUI.HasFishAchievementDone);

    }
    /// <summary>
    /// Entries are added in this order: completed big-size, completed adult, unfinished adult, then
    /// unfinished big-size; each yield spreads instantiation so that one entry is added per frame.
    /// </summary>
    System.Collections.IEnumerator LoadingFishLabSubjects()
    {
        System.Collections.Generic.List<FishBigSizeAchievement> undoneFishBigSize = new System.Collections.Generic.List<FishBigSizeAchievement>();
        System.Collections.Generic.List<FishBigSizeAchievement> doneFishBigSize = new System.Collections.Generic.List<FishBigSizeAchievement>();

        // Splits subjects by IsDone so finished ones can be listed first; within each group,
        // entries follow the dictionary's enumeration order.
        foreach (System.Collections.Generic.KeyValuePair<int, FishBigSizeAchievement> entry in GameMgr.Instance.TankUI.FishBigSizeAchievementMgr.Subjects)
        {
            if (entry.Value.IsDone)
                doneFishBigSize.Add(entry.Value);
            else
                undoneFishBigSize.Add(entry.Value);
        }

        foreach (FishBigSizeAchievement entry in doneFishBigSize)
        {
            AddSubject<FishBigSizeAchievementContentsUI, FishBigSizeAchievement>(m_fishLabSubjectScrollContents, m_prefabFishBigSizeAchievement, entry);
            yield return null;
        }




        System.Collections.Generic.List<FishAdultAchievement> undoneFishAdult = new System.Collections.Generic.List<FishAdultAchievement>();
        System.Collections.Generic.List<FishAdultAchievement> doneFishAdult = new System.Collections.Generic.List<FishAdultAchievement>();

        foreach (System.Collections.Generic.KeyValuePair<int, FishAdultAchievement> entry in GameMgr.Instance.TankUI.FishAdultAchievementMgr.Subjects)
        {
            if (entry.Value.IsDone)
                doneFishAdult.Add(entry.Value);
            else
                undoneFishAdult.Add(entry.Value);
        }

        foreach (FishAdultAchievement entry in doneFishAdult)
        {
            AddSubject<FishAdultAchievementContentsUI, FishAdultAchievement>(m_fishLabSubjectScrollContents, m_prefabFishAdultAchievement, entry);
            yield return null;
        }
        foreach (FishAdultAchievement entry in undoneFishAdult)
        {
            AddSubject<FishAdultAchievementContentsUI, FishAdultAchievement>(m_fishLabSubjectScrollContents, m_prefabFishAdultAchievement, entry);
            yield return null;
        }

        foreach (FishBigSizeAchievement entry in undoneFishBigSize)
        {
            AddSubject<FishBigSizeAchievementContentsUI, FishBigSizeAchievement>(m_fishLabSubjectScrollContents, m_prefabFishBigSizeAchievement, entry);
            yield return null;
        }
    }

    /// <summary>
    /// Generic over the content UI type S and the achievement type T, so one helper can instantiate
    /// any achievement prefab, give it the subject and append it to the scroll; the prefab must
    /// carry an S component.
    /// </summary>
    void AddSubject<S, T>(SYVIRIO.ScrollContents scroll, GameObject prefab, T subject) where S : AchievementContentsUI<T> where T : Achievement
    {
        GameObject go = Instantiate(prefab);
        go.GetComponent<S>().SetAchievement(subject);
        scroll.Add(go);
    }
    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }

    public void OnClickCloseBoxWindow()
    {
        m_boxWindow.gameObject.SetActive(false);
        // Refreshes the badge as soon as the box window closes, without waiting for the next
        // Update.
        m_fishBadge.gameObject.SetActive(GameMgr.Instance.TankUI.HasFishAchievementDone);

    }

    public void OnClickCloseOkBoxWindow()
    {
        
    }

    public void OnDidClaimAchievement()
    {
        m_movingText.Value = GameMgr.Instance.MultiLang.GetString(73);
    }

    public void OnClaimAchievement<T>(AchievementContentsUI<T> ui) where T : Achievement
    {
        // Only food rewards are checked; other reward types are claimed directly.
        if(ui.Achievement.GetRewardType() == GameMgr.AchievementRewardType.Food)
        {
            if(GameMgr.Instance.TankUI.FoodRecharger.MaxFood < GameMgr.Instance.TankUI.FoodRecharger.Food + ui.Achievement.GetRewardCount())
            {
                // spare is the amount over the cap; e.g. Food 8, MaxFood 10 and reward 5 give 13 >
                // 10 and spare 3, so the player confirms before claiming.
                int spare = GameMgr.Instance.TankUI.FoodRecharger.Food + ui.Achievement.GetRewardCount() - GameMgr.Instance.TankUI.FoodRecharger.MaxFood;
                m_yesNoBoxWindow.OnResult = (b) =>
                {
                    if (b)
                        ui.Claim();
                };
                m_yesNoBoxWindow.Text = string.Format(GameMgr.Instance.MultiLang.GetString(82), ui.Achievement.GetRewardCount(), spare);
                m_yesNoBoxWindow.gameObject.SetActive(true);
                // Returning here means the claim happens only through the yes/no callback;
                // answering no leaves the achievement unclaimed.
                return;
            }
        }
        ui.Claim();
    }

    public void OnClickPicture()
    {
        // The capture coroutine runs on TankUI rather than on this object; its callback restores
        // the UI state, stores the texture and opens the picture panel.
        GameMgr.Instance.TankUI.HideUIsWhenScreenShot(false);
        GameMgr.Instance.TankUI.StartCoroutine(SYVIRIO.GameUtils.ScreenShot((Texture2D screenShot)=> {
            m_pictureUI.ScreenShot = screenShot;
            GameMgr.Instance.TankUI.HideUIsWhenScreenShot(true);
            m_pictureUI.gameObject.SetActive(true);
        }));
    }

    public void OnClickFacebook()
    {
        Application.OpenURL("https://www.facebook.com/aquarium-page-example/");
    }

    private void LinkSNS(SNSType snsType, string snsToken)
    {
        // A returnValue of 0 counts as a successful link; any other value opens the ok-only
        // window, which logs out every account.
        StartCoroutine(ThirdParty.JCGSSDKMgr.Instance.CoLinkSNS(snsType, snsToken, (int returnValue) =>
        {
            if(returnValue == 0)
            {
                // Only the label of the account just linked is refreshed.
                if(snsType == SNSType.GooglePlayService)
                {
                    m_signinWithGoogleText.text = (GoogleAPIMgr.Instance.IsLogin) ? GameMgr.Instance.MultiLang.GetString(129) : GameMgr.Instance.MultiLang.GetString(130);
                }
                else if(snsType == SNSType.FenvoVo)
                {
                    m_signinWithFenvoVoText.text = (FenvoVoSDKMgr.Instance.IsLogin()) ? GameMgr.Instance.MultiLang.GetString(129) : GameMgr.Instance.MultiLang.GetString(130);
                    m_fenvovoCotainer.SetActive(FenvoVoSDKMgr.Instance.IsLogin());
                }
                // A guest who links for the first time leaves guest mode, and then
                // CoHasGameDataForFenvoVo is queried. A result of 0, or -2 for a Google link whose
                // cloud save opens successfully, forces a full logout through the ok-only window.
                if (GameMgr.Instance.IsGuestMode)
                {
                    GameMgr.Instance.IsGuestMode = false;
                    StartCoroutine(ThirdParty.JCGSSDKMgr.Instance.CoHasGameDataForFenvoVo((int has) =>
                    {
                        if(has == 0)
                            ShowLogoutWindow(LogoutSNSType.All, false, GameMgr.Instance.MultiLang.GetString(128), false);
                        else if(has == -2 && snsType == SNSType.GooglePlayService)
                        {
                            GoogleAPIMgr.Instance.OpenSavedGame("myfish.txt", (SavedGameRequestStatus status, ISavedGameMetadata metadata) => {
                                if (status == SavedGameRequestStatus.Success)
                                    ShowLogoutWindow(LogoutSNSType.All, false, GameMgr.Instance.MultiLang.GetString(128), false);
                            });
                        }
                    }));
                }
            }
            else
            {
                ShowLogoutWindow(LogoutSNSType.All, false, GameMgr.Instance.MultiLang.GetString(128), false);
            }
        }));
    }

    public void OnClickLoginWithGoogle()
    {
        // When already logged in, the button acts as logout, and the confirmation saves progress
        // first.
        if (GoogleAPIMgr.Instance.IsLogin)
        {
            ShowLogoutWindow(LogoutSNSType.Google, canSave: true, yesNoStyle: true, title: GameMgr.Instance.MultiLang.GetString(121));
            return;
        }


        // A false result does nothing; on success the Google id token is passed to LinkSNS.
        GoogleAPIMgr.Instance.TryToLogin((bool b, string id, string name) =>
        { 
            if(b == false)
            {
                return;
            }
            LinkSNS(SNSType.GooglePlayService, GoogleAPIMgr.Instance.GetIdToken);
        });
    }
    public void OnClickLoginWithFenvoVo()
    {
        if (FenvoVoSDKMgr.Instance.IsLogin())
        {
            ShowLogoutWindow(LogoutSNSType.FenvoVo, canSave: true, yesNoStyle : true, title: GameMgr.Instance.MultiLang.GetString(121));
            return;
        }

        // The web view's token is linked the same way as the Google one.
        FenvoVoSDKMgr.Instance.OpenLoginWebView((bool b, string token) =>
        {
            if(b == false)
            {
                return;
            }
            LinkSNS(SNSType.FenvoVo, token);
        });
    }

    public void OnClickFenvoVoSupport()
    {
        FenvoVoSDKMgr.Instance.OpenSupportWebView();
    }

    private void Logout(LogoutSNSType snsType)
    {
        // The JCGSSDKMgr session ends whatever the type, and OnAuthFailure is invoked after the
        // SDK logouts in every case.
        ThirdParty.JCGSSDKMgr.Instance.Logout();

        switch (snsType)
        {
            case LogoutSNSType.Google:
                GoogleAPIMgr.Instance.Logout();
                break;
            case LogoutSNSType.FenvoVo:
                FenvoVoSDKMgr.Instance.Logout();
                break;
            case LogoutSNSType.All:
                GoogleAPIMgr.Instance.Logout();
                FenvoVoSDKMgr.Instance.Logout();
                break;
        }
        FenvoVoSDKMgr.Instance.OnAuthFailure.Invoke();
    }

    /// <summary>
    /// yesNoStyle chooses between a yes/no prompt and an ok-only prompt. Both paths optionally save
    /// through TankUI before logging out, then show the box window with its close button hidden.
    /// </summary>
    private void ShowLogoutWindow(LogoutSNSType snsType, bool canSave, string title, bool yesNoStyle = false)
    {
        if (yesNoStyle)
        {
            m_yesNoBoxWindow.OnResult = (bool yesNo) =>
            {
                if (yesNo)
                {
                    if (canSave)
                    {
                        // Logout waits for the save callback, whatever its result, so the save
                        // runs before the sessions end.
                        GameMgr.Instance.TankUI.Save((bool bb) =>
                        {
                            Logout(snsType);
                        });
                    }
                    else
                    {
                        Logout(snsType);
                    }
                    // The box window opens as soon as the save or Logout has been started, without
                    // waiting for the save callback.
                    m_boxWindow.Text = GameMgr.Instance.MultiLang.GetString(88);
                    m_boxWindow.SetActiveCloseButton(false);
                    m_boxWindow.gameObject.SetActive(true);
                }
            };
            m_yesNoBoxWindow.Text = title;
            m_yesNoBoxWindow.gameObject.SetActive(true);
        }
        else
        {
            // This is set only on the ok-only path; the yes/no path leaves the window's
            // DisableBackSpace as it was.
            m_okBoxWindow.DisableBackSpace = true;
            m_okBoxWindow.OnResult = () =>
            {
                if (canSave)
                {
                    GameMgr.Instance.TankUI.Save((bool bb) =>
                    {
                        Logout(snsType);
                    });
                }
                else
                {
                    Logout(snsType);
                }
                m_boxWindow.Text = GameMgr.Instance.MultiLang.GetString(88);
                m_boxWindow.SetActiveCloseButton(false);
                m_boxWindow.gameObject.SetActive(true);
            };
            m_okBoxWindow.Text = title;
            m_okBoxWindow.gameObject.SetActive(true);
        }
    }

    public void OnClickEditDecoration()
    {
        m_decorationEditorUI.gameObject.SetActive(true);
    }

    public void OnClickCredit()
    {
        m_creditUI.gameObject.SetActive(true);
    }

}
