/*
 * Editor panel for tank decorations. Enabling it pauses the game, turns on decoration editing and
 * lists every plant as a selectable entry, with one plant at a time editable. Disabling it
 * reverses each of these steps.
 */
using UnityEngine;
using SYVIRIO;

public class DecorationEditorUI : MonoBehaviour
{
    [SerializeField]
    private ScrollGearContents m_scrollGearContetents;

    [SerializeField]
    private GameObject m_prefabDecorationProfileUI;        

    private PlantUI m_curPlantUI;

    void OnEnable()
    {
        Singleton<GameMgr>.Instance.PauseAll = true;
        Singleton<GameMgr>.Instance.TankUI.CanEditDecoration = true;
        Singleton<GameMgr>.Instance.TankUI.HideUIsWhenScreenShot(false);
        LoadPlants();        
    }

   
    /// <summary>
    /// Runs when the save button deactivates the panel, so all cleanup sits here; the editable
    /// plant is reset and forgotten, so the next opening starts fresh.
    /// </summary>
    void OnDisable()
    {
        Singleton<GameMgr>.Instance.PauseAll = false;        
        Singleton<GameMgr>.Instance.TankUI.CanEditDecoration = false;
        Singleton<GameMgr>.Instance.TankUI.HideUIsWhenScreenShot(true);     
        if (m_curPlantUI != null)
        {
            m_curPlantUI.SetEditable(false);
        }        
        m_curPlantUI = null;
    }

    void LoadPlants()
    {
        // Clearing first stops entries from piling up across repeated openings.
        m_scrollGearContetents.Clear();        
        int i = 0;
        foreach (var it in Singleton<GameMgr>.Instance.TankUI.Plants)
        {    
            var go = GameObject.Instantiate(m_prefabDecorationProfileUI);
            DecorationProfileUI decorationProfileUI = go.GetComponent<DecorationProfileUI>();
            decorationProfileUI.ShowInfo(it);            
            m_scrollGearContetents.Add(go);
            // The first plant starts out selected; with no plants, nothing becomes editable.
            if (i == 0)
            {
                m_curPlantUI = it;                
            }
            i++;
        }

        if (m_curPlantUI != null)
        {
            m_curPlantUI.SetEditable(true);
        }
    }

    /// <summary>
    /// Selection callback: the previous plant is locked, and only the chosen entry's plant is left
    /// editable.
    /// </summary>
    public void OnChooseItem(int idx, GameObject obj)
    {        
        if (m_curPlantUI != null)
        {
            m_curPlantUI.SetEditable(false);
        }

        DecorationProfileUI decorationProfileUI = obj.GetComponent<DecorationProfileUI>();
        decorationProfileUI.PlantUI.SetEditable(true);
        m_curPlantUI = decorationProfileUI.PlantUI;
    }

    /// <summary>
    /// Deactivating the panel triggers OnDisable, which ends editing and unpauses.
    /// </summary>
    public void OnClickSaveDecoration()
    {
        gameObject.SetActive(false);
    }   
}
