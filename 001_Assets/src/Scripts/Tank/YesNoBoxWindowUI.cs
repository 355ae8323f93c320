/*
 * Both answers go through Close, which hides the window before passing the answer to OnResult;
 * back-button support comes from registering OnClickNo with GameMgr's BackSpaceFunctors while
 * enabled, unless DisableBackSpace is set.
 */
using UnityEngine;
using UnityEngine.UI;

// 예/아니오 물어보는 창: 누른 답을 OnResult로 알린다 (뒤로 버튼은 아니오)
public class YesNoBoxWindowUI : MonoBehaviour {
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

    public System.Action<bool> OnResult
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
        // DisableBackSpace is checked only on enable, so set it before activating the window.
        if (!DisableBackSpace)
            GameMgr.Instance.BackSpaceFunctors.Add(OnClickNo);
    }

    void OnDisable()
    {
        GameMgr.Instance.BackSpaceFunctors.Remove(OnClickNo);
    }

    public void OnClickYes()
    {
        Close(true);
    }

    public void OnClickNo()
    {
        Close(false);
    }

    void Close(bool b)
    {
        gameObject.SetActive(false);
        if (OnResult != null)
            OnResult(b);
    }
}
