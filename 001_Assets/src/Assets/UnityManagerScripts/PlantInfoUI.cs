/*
 * Info popup for one plant. ShowPlantInfo fills in the profile and sell price, then activates the
 * panel. OnEnable then pauses the game and registers the back key to close the popup. OnDisable
 * undoes both and forgets the plant, so selling must use m_plant before the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class PlantInfoUI : MonoBehaviour
{
    [SerializeField]
    private DecorationProfileUI m_profileUI;

    [SerializeField]
    private Text m_sellCoinText;

    private PlantUI m_plant;

    void OnEnable()
    {
        Singleton<GameMgr>.Instance.BackSpaceFunctors.Add(OnCloseClick);
        Singleton<GameMgr>.Instance.PauseAll = true;
    }

    void OnDisable()
    {
        Singleton<GameMgr>.Instance.BackSpaceFunctors.Remove(OnCloseClick);
        Singleton<GameMgr>.Instance.PauseAll = false;
        m_plant = null;
    }

    public void ShowPlantInfo(PlantUI plant)
    {
        m_plant = plant;
        m_profileUI.ShowInfo(plant);
        m_sellCoinText.text = string.Format("{0}", plant.SellCoin);
        gameObject.SetActive(true);
    }

    // 식물 판매
    public void OnSellClick()
    {
        Singleton<GameMgr>.Instance.TankUI.OnSellPlant(m_plant);
        OnCloseClick();
    }

    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }
}
