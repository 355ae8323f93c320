/*
 * Shows an exit confirmation. While enabled, it pauses the game, fills the shared yes/no box with
 * localized string 11, and registers a back-key handler. "Yes" reports true through OnResult. "No"
 * or the back key hides this object and reports false. Disabling it unregisters the handler and
 * unpauses.
 */
using UnityEngine;
using SYVIRIO;

public class ExitInfoUI : MonoBehaviour
{
    [SerializeField]
    YesNoBoxWindowUI m_yesNoBoxWindow;
    public System.Action<bool> OnResult
    {
        get;
        set;
    }

    void OnEnable()
    {
        Singleton<GameMgr>.Instance.PauseAll = true;
        m_yesNoBoxWindow.DisableBackSpace = true;
        m_yesNoBoxWindow.Text = string.Format("{0}", Singleton<GameMgr>.Instance.MultiLang.GetString(11));
        m_yesNoBoxWindow.gameObject.SetActive(true);
        m_yesNoBoxWindow.OnResult = (bool b) =>
        {
            m_yesNoBoxWindow.gameObject.SetActive(false);
            if (b)
            {
                OnCloseClick();
            }
            else {
                OnCancelClick();
            }
        };
        Singleton<GameMgr>.Instance.BackSpaceFunctors.Add(OnCancelClick);
    }

    void OnCancelClick()
    {
        this.gameObject.SetActive(false);
        OnResult(false);
    }

    void OnDisable()
    {
        Singleton<GameMgr>.Instance.BackSpaceFunctors.Remove(OnCancelClick);
        Singleton<GameMgr>.Instance.PauseAll = false;
    }

    void OnCloseClick()
    {
        OnResult(true);
    }
}
