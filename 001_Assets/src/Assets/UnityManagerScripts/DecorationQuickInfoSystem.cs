/*
 * Shows a quick-info panel and a magnifying-glass marker for one PlantUI, then hides both after
 * m_timeout seconds. Because this is a plain serializable class, its owner must call Update every
 * frame; meanwhile the marker tracks the plant's scale and position.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

[System.Serializable]
public class DecorationQuickInfoSystem
{    
    private PlantUI m_plant;

    [SerializeField]
    private DecorationQuickInfoUI m_quickInfoUI;     

    [SerializeField]
	private GameObject m_magnifyingGlass;
    
    private float m_elapsed = 0f;

    [SerializeField]
    private float m_timeout = 5f;

    public void ShowInfo(PlantUI plant)
    {
        // Clears the previous plant's panel and marker first.
        CloseInfo();

        m_elapsed = 0f;

        m_quickInfoUI.ShowPlantInfo(plant);
        m_plant = plant;
        m_magnifyingGlass.gameObject.SetActive(true);
    }

    public void CloseInfo()
    {
        m_plant = null;
        m_quickInfoUI.gameObject.SetActive(false);
        m_magnifyingGlass.gameObject.SetActive(false);
    }

    public void Update()
    {
        if (Singleton<GameMgr>.Instance.PauseAll)
        {
            return;
        }

        if (m_plant == null)
        {
            return;
        }

        m_magnifyingGlass.transform.localScale = m_plant.SpriteRenderer.transform.localScale;
        m_magnifyingGlass.transform.localPosition = m_plant.transform.localPosition;

        m_elapsed += Time.deltaTime;
        // Paused frames return early, so with the default of 5 the timer counts only unpaused
        // seconds.
        if (m_elapsed < m_timeout)
        {
            return;
        }

        CloseInfo();
    }
}
