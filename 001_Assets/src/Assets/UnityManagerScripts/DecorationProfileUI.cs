/*
 * Shows one PlantUI as a selectable entry. ShowInfo copies the plant's sprite and tint into an
 * Image, ClearInfo resets it, and the toggle state backs Selected. Toggle changes are reported to
 * ancestors through SendMessageUpwards.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class DecorationProfileUI : MonoBehaviour
{
    [SerializeField]
    private Image m_fishImage;

    [SerializeField]
    private Text m_fishNameText;
    
    [SerializeField]
    private GameObject m_checker;   // ex) on sale

    [SerializeField]
    private Toggle m_toggle;    

    /// <summary>
    /// Null until ShowInfo runs and again after ClearInfo.
    /// </summary>
    private PlantUI m_plant;

    public void ClearInfo()
    {
        m_plant = null;

        m_fishNameText.text = "---";        
        m_fishImage.sprite = null;
    }

    public void ShowInfo(PlantUI plant)
    {
        m_plant = plant;

        m_fishImage.sprite = m_plant.SpriteRenderer.sprite;
        m_fishImage.color = m_plant.SpriteRenderer.color;
    }

    public PlantUI PlantUI
    {
        get
        {
            return m_plant;
        }
    }

    public bool Selected
    {
        get
        {
            return m_toggle.isOn;
        }

        set
        {
            m_toggle.isOn = value;
        }
    }

    public void UseChecker()
    {
        m_checker.gameObject.SetActive(true);
    }

    public Image DecorationImage
    {
        get
        {
            return m_fishImage;
        }
    }    

    public void OnToggleValueChanged(bool b)
    {
        // Every ancestor component with an OnSelectDecorationProfileUI method receives this
        // instance; the new toggle value itself is not passed.
        SendMessageUpwards("OnSelectDecorationProfileUI", this);
    }
}
