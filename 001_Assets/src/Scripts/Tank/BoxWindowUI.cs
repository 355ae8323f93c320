/*
 * Controls a message box whose label text and close button can be set, and which, while enabled,
 * registers its close handler with the game manager's back-space list unless DisableBackSpace is
 * true.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxWindowUI : MonoBehaviour {
    [SerializeField]
    private Text m_text;
    [SerializeField]
    private string m_upwardCloseFuncName;
    [SerializeField]
    private Button m_closeButton;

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

    public bool DisableBackSpace
    {
        get;
        set;
    }

    public void SetActiveCloseButton(bool b)
    {
        m_closeButton.gameObject.SetActive(b);
    }

    void OnEnable()
    {
        if(!DisableBackSpace)
            GameMgr.Instance.BackSpaceFunctors.Add(OnCloseClick);
    }

    void OnDisable()
    {
        if (!DisableBackSpace)
            GameMgr.Instance.BackSpaceFunctors.Remove(OnCloseClick);
    }

    public void OnCloseClick()
    {
        // An empty name skips the upward message, so parent objects are notified only when a name
        // is configured.
        if(0<m_upwardCloseFuncName.Length)
            SendMessageUpwards(m_upwardCloseFuncName, SendMessageOptions.DontRequireReceiver);
        gameObject.SetActive(false);
    }
}
