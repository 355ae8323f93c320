/*
 * Shows a temporary close-up of one fish. It enlarges the fish, opens the quick info panel,
 * enables scratching and places a magnifying glass over the fish. Update moves the glass and the
 * sickness scratch animation with the fish, and closes the close-up after m_timeout seconds of
 * unpaused time. Only one fish is held at a time; ShowInfo closes the previous one first so that
 * its scale and scratch flag are restored.
 */
using UnityEngine;
using SYVIRIO;

[System.Serializable]
public class FishQuickInfoSystem
{
    private FishUI m_fish;

    [SerializeField]
    private FishQuickInfoUI m_fishQuickInfoUI;

    [SerializeField]
    private GameObject m_magnifyingGlass;

    [SerializeField]
    private Animator m_scrachAnimator;

    private float m_elapsed;

    [SerializeField]
    private float m_timeout = 5f;
    
    public void ShowInfo(FishUI fish)
    {
        CloseInfo();

        fish.transform.localScale = Vector3.one * 3f;
        
        m_elapsed = 0f;
        m_fishQuickInfoUI.ShowFishInfo(fish);
        fish.StateScratch.CanScratch = true;
        m_fish = fish;
        
        m_magnifyingGlass.gameObject.SetActive(true);
    }

    public void CloseInfo()
    {
        if (m_fish != null) {
            m_fish.transform.localScale = Vector3.one;
            m_fish.StateScratch.CanScratch = false;
        }

        m_scrachAnimator.gameObject.SetActive(false);
        m_fish = null;
        m_fishQuickInfoUI.gameObject.SetActive(false);

        m_magnifyingGlass.gameObject.SetActive(false);
    }

    public void Update()
    {
        if (Singleton<GameMgr>.Instance.PauseAll) {
            return;
        }

        if (m_fish == null) {
            return;
        }

        m_scrachAnimator.gameObject.SetActive(m_fish.FishState == GameMgr.FishState.Sick);
        // The glass size blends by age. A newborn (Age 0) gets 2.45 and a full adult gets the
        // type's capsule scale times 1.3, both multiplied by the sprite's own scale.
        m_magnifyingGlass.transform.localScale = m_fish.SpriteAnimator.transform.localScale * Mathf.Lerp(2.45f, m_fish.RefFishSpawner.capsuleScale * 1.3f, m_fish.Age);
        m_magnifyingGlass.transform.localPosition = m_fish.transform.localPosition;
        m_scrachAnimator.transform.localPosition = m_fish.transform.localPosition;

        // Time is counted only while the game is unpaused, because the pause check returns
        // earlier.
        m_elapsed += Time.deltaTime;

        if (m_elapsed < m_timeout) {
            return;
        }

        CloseInfo();
    }

    public FishUI FishUI {
        get {
            return m_fish;
        }
    }
}
