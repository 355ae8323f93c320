/*
 * Shows one fish-heart lab subject. It looks up the subject's fish spawner, shows that fish's
 * adult sprite and how many fish of that type are in the tank, and shows the heart reward per time
 * unit. On upgrade it spends hearts and then raises the subject's lab XP by one.
 */
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

public class FishHeartLabSubjectContentsUI : LabSubjectContentsUI<FishHeartLabSubject>
{
	[SerializeField]
	private Text m_rewardText;

	[SerializeField]
	private Text m_SRewardText;

    [SerializeField]
    private Text m_countText;

	private RefFishSpawner m_refFishSpawner;

    public override void SetLabSubject(FishHeartLabSubject fishLabSubject)
    {
		// Cached for UpdateValue, which reads this spawner on every refresh.
		m_refFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(fishLabSubject.RefSpawnerId);

		base.SetLabSubject(fishLabSubject);

		RefFishSpawner refFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(fishLabSubject.RefSpawnerId);
		Image.sprite = Singleton<GameMgr>.Instance.LoadAdultFishSprite(refFishSpawner);

        m_countText.text = string.Format("x{0}", Singleton<GameMgr>.Instance.TankUI.GetFishTypeCount(refFishSpawner.fishType, 0f));
	}

	protected override void UpdateValue()
	{
		base.UpdateValue();

		m_rewardText.text = string.Format("+{0:0.00}/{1}", FishUI.GenXP2(m_refFishSpawner), Singleton<GameMgr>.Instance.MultiLang.GetString(49));

        if (m_labSubject.IsDone) {
			m_SRewardText.color = Color.green;
		}
    }

    protected override void Upgrade()
    {
        // Does nothing when the subject cannot be upgraded; otherwise the cost is passed in as a
        // negative heart amount.
        if (!m_labSubject.CanUpgarde()) {
            return;
        }

        Singleton<GameMgr>.Instance.TankUI.IncHeartXP(-m_labSubject.UpgradeCoin(), true);
        
        Singleton<GameMgr>.Instance.TankUI.FishLab.IncSubjectXP(RefSubjectId, 1);
    }
}
