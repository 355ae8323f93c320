/*
 * Holds the plant shown in the quick-info popup. ShowPlantInfo fills the embedded profile entry
 * and activates the popup, and a click opens the full PlantInfoUI for that plant.
 */
using UnityEngine;
using SYVIRIO;

public class DecorationQuickInfoUI : MonoBehaviour
{     
    [SerializeField]
    private PlantUI m_plant;

    [SerializeField]
    private DecorationProfileUI m_profileUI;
    
    [SerializeField]
    private PlantInfoUI m_infoUI;
         

    public void OnClick()
    {        
        m_infoUI.ShowPlantInfo(m_plant);
    }
    
    public void ShowPlantInfo(PlantUI plant)
    {      
        m_plant = plant;
        m_profileUI.ShowInfo(plant);
        gameObject.SetActive(true);        
    }
    
    public PlantUI PlantUI
    {
        get
        {
            return m_plant;
        }
    }
}
