/*
 * Hides itself before calling OnResult, so the callback can reopen this window or show another;
 * the back button works like OK because OnClickOk sits in GameMgr's BackSpaceFunctors while the
 * window is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

// 확인만 있는 알림 창: 확인(또는 뒤로 버튼)을 누르면 닫고 OnResult를 부른다
public class OkBoxWindowUI : MonoBehaviour {
    [SerializeField]
    private Text m_text;

    public string Text
    {
        set
        {
            m_text.text = value;
        }
        get
        {
            return m_text.text;
        }
    }

    public System.Action OnResult
    {
        get;
        set;
    }

    public bool DisableBackSpace
    {
        get;
        set;
    }

    void OnEnable()
    {
        // DisableBackSpace is read only on enable, so set it before activating the window.
        if (!DisableBackSpace)
            GameMgr.Instance.BackSpaceFunctors.Add(OnClickOk);
    }

    void OnDisable()
    {
        GameMgr.Instance.BackSpaceFunctors.Remove(OnClickOk);
    }

    public void OnClickOk()
    {
        gameObject.SetActive(false);
        if (OnResult != null)
            OnResult();
    }
}
