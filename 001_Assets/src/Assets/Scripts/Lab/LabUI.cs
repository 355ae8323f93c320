/*
 * Research panel with food, fish and plant tabs. On enable it clears the three scroll lists and
 * refills them from TankUI's labs. Coroutines add one row per frame, active subjects first and
 * completed ones after. A counter of running loaders blocks closing until every list is built. On
 * disable it marks the active subjects that were upgradable as read, and Lab.Check uses that mark
 * to decide the tab badges.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SYVIRIO;

public class LabUI : MonoBehaviour
{
    [SerializeField]
    private Text m_titleText;
    [SerializeField]
    private Text m_fishTabText;
    [SerializeField]
    private Text m_decorationTabText;
    [SerializeField]
    private Text m_foodTabText;

    [SerializeField]
    private ScrollContents m_foodLabSubjectScrollContents;
    [SerializeField]
    private GameObject m_prefabFoodLabSubject;
    [SerializeField]
    private GameObject m_prefabFoodNutritiousValueLabSubject;

    [SerializeField]
    private GameObject m_foodBadge;

    [SerializeField]
    private ScrollContents m_fishLabSubjectScrollContents;
    [SerializeField]
    private GameObject m_prefabFishLabSubject;

    [SerializeField]
    private GameObject m_fishBadge;

    [SerializeField]
    private ScrollContents m_plantLabSubjectScrollContents;
    [SerializeField]
    private GameObject m_prefabPlantLabSubject;

    [SerializeField]
    private GameObject m_decorationBadge;

    /// <summary>
    /// Number of loader coroutines still running. Each loader adds one when it starts and removes
    /// one when it finishes.
    /// </summary>
    private int m_doingEffect;

    void Awake()
    {
        // Each label's text from the scene is used as the key for its localized string.
        m_titleText.text = GameMgr.Instance.MultiLang.GetString(m_titleText.text);
        m_fishTabText.text = GameMgr.Instance.MultiLang.GetString(m_fishTabText.text);
        m_decorationTabText.text = GameMgr.Instance.MultiLang.GetString(m_decorationTabText.text);
        m_foodTabText.text = GameMgr.Instance.MultiLang.GetString(m_foodTabText.text);
    }

    void OnEnable()
    {
        // The close handler is registered for the back key here and removed in OnDisable, so it
        // only responds while the panel is shown.
        GameMgr.Instance.BackSpaceFunctors.Add(OnCloseClick);

        m_foodLabSubjectScrollContents.Clear();
        // The loaders are started on TankUI, so they belong to that component and disabling this
        // panel does not stop them.
        GameMgr.Instance.TankUI.StartCoroutine(LoadingFoodLabSubjects());

        m_fishLabSubjectScrollContents.Clear();
        GameMgr.Instance.TankUI.StartCoroutine(LoadingFishLabSubjects());
        m_plantLabSubjectScrollContents.Clear();
        GameMgr.Instance.TankUI.StartCoroutine(LoadingPlantLabSubjects());
    }

    void OnDisable()
    {
        GameMgr.Instance.BackSpaceFunctors.Remove(OnCloseClick);
        // Because subjects are marked read on disable, the badges count only subjects that became
        // upgradable after the panel was last closed.
        HaveReadLab();
    }

    void Update()
    {
        // The badges are refreshed from TankUI's flags every frame.
        m_foodBadge.SetActive(GameMgr.Instance.TankUI.CanFoodLab);
        m_fishBadge.SetActive(GameMgr.Instance.TankUI.CanFishLab);
        m_decorationBadge.SetActive(GameMgr.Instance.TankUI.CanPlantLab);
    }

    private void AddSubject<T, S>(ScrollContents scroll, GameObject prefab, T subject)
        where T : LabSubject
        where S : LabSubjectContentsUI<T>
    {
        // The prefab must carry a component of type S, because the row is set up through that
        // component.
        GameObject go = GameObject.Instantiate<GameObject>(prefab);
        S contentsUI = go.GetComponent<S>();

        contentsUI.SetLabSubject(subject);
        scroll.Add(go);
    }

    private void HaveReadLab()
    {
        foreach (var subject in GameMgr.Instance.TankUI.FishLab.LabSubjects)
        {
            // A subject that cannot upgrade is marked unread, so it can raise the badge again once
            // it becomes upgradable.
            subject.Value.HaveRead = subject.Value.CanUpgarde();
        }

        foreach (var subject in GameMgr.Instance.TankUI.FoodLab.LabSubjects)
        {
            subject.Value.HaveRead = subject.Value.CanUpgarde();
        }

        foreach (var subject in GameMgr.Instance.TankUI.PlantLab.LabSubjects)
        {
            subject.Value.HaveRead = subject.Value.CanUpgarde();
        }
    }

    private IEnumerator LoadingFoodLabSubjects()
    {
        m_doingEffect++;
        foreach (var entry in GameMgr.Instance.TankUI.FoodLab.LabSubjects)
        {
            // The subject with this id uses its own prefab and row component; every other food
            // subject uses the default row.
            if (entry.Key == GameMgr.FOOD_LAB_ID_FOR_NUTRITIOUS_VALUE)
            {
                AddSubject<FoodLabSubject, FoodNutritiousValueLabSubjectContentsUI>(m_foodLabSubjectScrollContents, m_prefabFoodNutritiousValueLabSubject, entry.Value);
            }
            else
            {
                AddSubject<FoodLabSubject, FoodLabSubjectContentsUI>(m_foodLabSubjectScrollContents, m_prefabFoodLabSubject, entry.Value);
            }

            // Yielding after each row spreads the instantiation over several frames.
            yield return null;
        }

        foreach (var entry in GameMgr.Instance.TankUI.FoodLab.CompletedLabSubjects)
        {
            if (entry.Key == GameMgr.FOOD_LAB_ID_FOR_NUTRITIOUS_VALUE)
            {
                AddSubject<FoodLabSubject, FoodNutritiousValueLabSubjectContentsUI>(m_foodLabSubjectScrollContents, m_prefabFoodNutritiousValueLabSubject, entry.Value);
            }
            else
            {
                AddSubject<FoodLabSubject, FoodLabSubjectContentsUI>(m_foodLabSubjectScrollContents, m_prefabFoodLabSubject, entry.Value);
            }

            yield return null;
        }
        m_doingEffect--;
    }

    private IEnumerator LoadingFishLabSubjects()
    {
        m_doingEffect++;
        foreach (var entry in GameMgr.Instance.TankUI.FishLab.LabSubjects)
        {
            AddSubject<FishHeartLabSubject, FishHeartLabSubjectContentsUI>(m_fishLabSubjectScrollContents, m_prefabFishLabSubject, entry.Value);
            yield return null;
        }

        foreach (var entry in GameMgr.Instance.TankUI.FishLab.CompletedLabSubjects)
        {
            AddSubject<FishHeartLabSubject, FishHeartLabSubjectContentsUI>(m_fishLabSubjectScrollContents, m_prefabFishLabSubject, entry.Value);
            yield return null;
        }
        m_doingEffect--;
    }

    private IEnumerator LoadingPlantLabSubjects()
    {
        m_doingEffect++;
        foreach (var entry in GameMgr.Instance.TankUI.PlantLab.LabSubjects)
        {
            AddSubject<PlantLabSubject, PlantLabSubjectContentsUI>(m_plantLabSubjectScrollContents, m_prefabPlantLabSubject, entry.Value);
            yield return null;
        }

        foreach (var entry in GameMgr.Instance.TankUI.PlantLab.CompletedLabSubjects)
        {
            AddSubject<PlantLabSubject, PlantLabSubjectContentsUI>(m_plantLabSubjectScrollContents, m_prefabPlantLabSubject, entry.Value);
            yield return null;
        }
        m_doingEffect--;
    }

    public void OnCloseClick()
    {
        // Close requests are ignored while any list is still loading. On close, the parent objects
        // are messaged and breeder XP is recalculated.
        if (m_doingEffect == 0)
        {
            SendMessageUpwards("OnCloseContents");
            GameMgr.Instance.TankUI.BreederXPGenSystem.CalcXP();
        }
    }
}
