/*
 * Small panel for the fish held by the quick info close-up. It shows the fish's profile card and a
 * sick label while the fish is sick. On click it opens the full detail window for the same fish.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class FishQuickInfoUI : MonoBehaviour
{
    [SerializeField]
    private FishUI m_fish;

    [SerializeField]
    private FishProfileUI m_fishProfileUI;

    [SerializeField]
    private FishInfoUI m_fishInfoUI;

    [SerializeField]
    private Text m_stateText;

    void OnEnable()
    {

    }

    void OnDisable()
    {
        
    }

    void Update()
    {
        if (m_fish != null) {
            if (m_fish.FishState == GameMgr.FishState.Sick) {
                m_stateText.text = Singleton<GameMgr>.Instance.MultiLang.GetString(95);
                m_stateText.gameObject.SetActive(true);
            } else {
                m_stateText.gameObject.SetActive(false);
            }
        }
    }
    
    public void OnClick()
    {
        // Passing m_fish makes FishInfoUI start browsing at this fish.
        m_fishInfoUI.ShowFishInfo(m_fish);
    }
    
    public void ShowFishInfo(FishUI fish)
    {
        m_fish = fish;

        m_fishProfileUI.ShowInfo(fish);

        gameObject.SetActive(true);
    }
    
    public FishUI FishUI { 
        get {
            return m_fish;
        }
    }
}
