/*
 * One row of a research list, bound to a single subject. It mirrors the subject's XP in a gauge,
 * plays a scale effect whenever that XP changes, and drives an upgrade button that keeps firing
 * while held down. Subclasses supply the actual upgrade by overriding Upgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class LabSubjectContentsUI<T> : MonoBehaviour where T : LabSubject
{
    [SerializeField]
    private Image m_image;
    [SerializeField]
    private ScaleUpDownEffect m_scaleUpDownEffect;
    [SerializeField]
    private GuageBar m_guageBar;
    [SerializeField]
    private Text m_coinText;
    [SerializeField]
    private Button m_button;
    protected T m_labSubject;
    /// <summary>
    /// The XP last shown in the gauge. Update compares it with the subject every frame to detect
    /// changes.
    /// </summary>
    private float m_backupXP = 0.0f;

    [SerializeField]
    private PressEventMgr m_pressEventMgr;

    protected void Awake()
    {
        m_button.GetComponentInChildren<Text>().text = GameMgr.Instance.MultiLang.GetString(113);
    }

    public virtual void SetLabSubject(T labSubject)
    {
        m_labSubject = labSubject;
        // The gauge maximum is set before UpdateValue, so the first value is drawn against the
        // right range.
        m_guageBar.MaxValue = labSubject.GetMaxXP();
        UpdateValue();
    }

    protected virtual void UpdateValue()
    {
        m_guageBar.Value = m_labSubject.XP;
        m_backupXP = m_guageBar.Value;
    }

    void Update()
    {
        if (m_backupXP != m_labSubject.XP)
        {
            m_scaleUpDownEffect.Play();
            UpdateValue();
        }

        if (m_button != null)
        {
            m_coinText.text = string.Format("{0}", m_labSubject.UpgradeCoin().WithNumericUnit());

            // Interactivity is recomputed every frame, so the button follows the subject's state
            // without needing events.
            m_button.interactable = true;
            if (!m_labSubject.IsDone && m_labSubject.CanUpgarde())
            {
                if (m_button.interactable)
                {
                    // The press manager is ticked only while an upgrade is possible.
                    // OnClickUpgrade runs on every frame that it reports a press, so holding the
                    // button repeats upgrades.
                    m_pressEventMgr.Update();
                    if (m_pressEventMgr.IsPressing)
                    {
                        OnClickUpgrade();
                    }
                }
            }
            else
            {
                m_button.interactable = false;
            }
        }
    }

    public int RefSubjectId
    {
        get
        {
            return m_labSubject.RefSpawnerId;
        }
    }

    public Image Image
    {
        get
        {
            return m_image;
        }
    }

    public void OnClickUpgrade()
    {
        if (m_labSubject.IsDone)
        {
            return;
        }

        Upgrade();
    }

    protected virtual void Upgrade()
    {
    }

    /// <summary>
    /// OnDown and OnUp pass pointer events to the press manager, which Update polls.
    /// </summary>
    public void OnDown()
    {
        m_pressEventMgr.OnDown();
    }

    public void OnUp()
    {
        m_pressEventMgr.OnUp();
    }
}
