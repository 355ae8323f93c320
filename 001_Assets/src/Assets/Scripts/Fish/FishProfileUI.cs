/*
 * Fills one fish profile card: name, generation, sell price, heart output, gender, and gauges for
 * size, growth and sickness. ShowInfo copies a fish's data in once. Update keeps the sickness
 * gauge live each frame for as long as a fish is held, and ClearInfo blanks the card. In a
 * selection list, the card's toggle reports changes upward so a parent FishSelectorUI can track
 * the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class FishProfileUI : MonoBehaviour
{
    [SerializeField]
    private Image m_fishImage;

    [SerializeField]
    private Text m_fishNameText;
    
    [SerializeField]
    private Text m_fishGenerationText;

    [SerializeField]
    private Text m_fishPriceText;
    
    [SerializeField]
    private Text m_fishHeartValueText;
    
    [SerializeField]
    private GuageBar m_fishSizeGuageBar;

    [SerializeField]
    private GuageBar m_fishGrowthGuageBar;

	[SerializeField]
	private GuageBar m_fishSickGuageBar;

    [SerializeField]
    private Image m_genderImage;

    [SerializeField]
    private GameObject m_checker;

	[SerializeField]
	private Toggle m_toggle;

    private FishUI m_fish;

    void Update()
    {
        // Rebuilt every frame. A healthy fish shows an empty gauge with the default label. A sick
        // fish shows how much healing is still left: a scratch percent of 0.25 gives a bar of
        // 0.75.
        if (m_fish != null) {
            m_fishSickGuageBar.Lable = Singleton<GameMgr>.Instance.MultiLang.GetString(25);
            m_fishSickGuageBar.MaxValue = 1f;
            m_fishSickGuageBar.Value = 0;

            if (m_fish.FishState == GameMgr.FishState.Sick) {
                m_fishSickGuageBar.Value = 1f - m_fish.StateScratch.Percent;
                m_fishSickGuageBar.Lable = Singleton<GameMgr>.Instance.MultiLang.GetString(95);
            }
        }
    }

    public void ClearInfo()
    {
        // Clearing m_fish also stops Update from touching the sickness gauge.
        m_fish = null;

        m_fishNameText.text = "---";
        m_fishGenerationText.text = string.Empty;
        m_fishHeartValueText.text = string.Empty;

        m_fishSizeGuageBar.MaxValue = 0;
        m_fishSizeGuageBar.Value = 0;
        m_fishSizeGuageBar.Lable = string.Empty;

        m_fishGrowthGuageBar.MaxValue = 0;
        m_fishGrowthGuageBar.Value = 0;
        m_fishGrowthGuageBar.Lable = string.Empty;

        m_fishSickGuageBar.MaxValue = 0;
        m_fishSickGuageBar.Value = 0;
        m_fishSickGuageBar.Lable = string.Empty;

        m_fishImage.sprite = null;

        m_fishPriceText.text = string.Empty;
    }

    public void ShowInfo(FishUI fish)
    {
        m_fish = fish;
        
        // Copies the current animation frame and tint, so the picture is a still of the fish at
        // this moment.
        m_fishImage.sprite = m_fish.SpriteAnimator.CurSpriteClip.CurSprite;
        m_fishImage.color = m_fish.SpriteAnimator.GetComponent<SpriteRenderer>().color;

        // The top of the gauge is the largest size this fish type can reach after the random size
        // factor.
        m_fishSizeGuageBar.MaxValue = m_fish.RefMaxSize * GameMgr.FISH_SIZE_RANDOM_MAX;
        m_fishSizeGuageBar.Value = m_fish.Size;

        m_fishNameText.text = string.Format("{0}", Singleton<GameMgr>.Instance.MultiLang.GetString(m_fish.RefFishSpawner.nameStringId));

        m_fishSizeGuageBar.Lable = string.Format("{0:0.000}cm", m_fish.Size);
        m_fishGenerationText.text = string.Format("{0}{1}", m_fish.Fish.m_generation, Singleton<GameMgr>.Instance.MultiLang.GetString(118));
        m_fishPriceText.text = BigInteger.WithNumericUnit(m_fish.CoinToSell);

        m_fishGrowthGuageBar.MaxValue = 1f;
        // Age runs from 0 to 1 here, so an Age of 0.456 reads as 45.6%.
        m_fishGrowthGuageBar.Value = m_fish.Age;
        m_fishGrowthGuageBar.Lable = string.Format("{0:0.0}%", m_fish.Age * 100f);

        m_genderImage.sprite = Singleton<GameMgr>.Instance.TankUI.GetGenderSprite(m_fish.Fish.m_gender);

        m_fishHeartValueText.text = string.Format("+{0:0.00}/{1}", m_fish.GenXP, Singleton<GameMgr>.Instance.MultiLang.GetString(49));
    }

    public FishUI FishUI { 
        get {
            return m_fish;
        }
    }

    public bool Selected { 
        get {
            return m_toggle.isOn;
        }
        set {
            m_toggle.isOn = value;
        }
    }

    /// <summary>
    /// Shows the check mark graphic, used when the card sits in a selection list.
    /// </summary>
    public void UseChecker()
    {
        m_checker.gameObject.SetActive(true);
    }

    public Image FishImage {
		get {
			return m_fishImage;
		}
    }

    public void OnToggleValueChanged(bool b)
    {
        // Reaches FishSelectorUI.OnSelectFishProfileUI when that component is on this object or
        // one of its parents.
        SendMessageUpwards("OnSelectFishProfileUI", this);
    }
}
