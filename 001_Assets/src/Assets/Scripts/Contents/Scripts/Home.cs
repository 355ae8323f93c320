/*
 * Holds the whole saved home state: tanks and the selected tank, currencies, breeder fame,
 * creatures, achievement managers and labs. Every persisted field is private and marked
 * JsonProperty, while the public accessors are JsonIgnore, so Newtonsoft writes each value once
 * under its field name. Lists and managers start as new instances, so a fresh home already has
 * empty, usable objects.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SYVIRIO;

/// <summary>
/// 어항 홈: 저장되는 게임 전체 (PlayerPrefs "myfish.txt", 게임 서버)
/// </summary>
[Serializable]
public class Home
{
	[JsonProperty]
	private List<Tank> m_tanks = new List<Tank>();
	[JsonProperty]
	private int m_selectedTankId;
	/// <summary>
	/// Gold and heart XP use the project's BigInteger, which its converter writes to JSON as a
	/// digit string.
	/// </summary>
	[JsonProperty]
	private BigInteger m_gold;
	[JsonProperty]
	private BigInteger m_heartXP;
	[JsonProperty]
	private int m_breederFame;
	[JsonProperty]
	private FoodRecharger m_foodRecharger = new FoodRecharger();
	/// <summary>
	/// Stays at DateTime.MinValue until a value is assigned through LastTime.
	/// </summary>
	[JsonProperty]
	private DateTime m_lastTime = DateTime.MinValue;
	[JsonProperty]
	private List<Snail> m_snails = new List<Snail>();
	[JsonProperty]
	private List<Crab> m_crabs = new List<Crab>();

	// 업적
	[JsonProperty]
	private FishAdultAchievementMgr m_fishAdultAchievementMgr = new FishAdultAchievementMgr();
	[JsonProperty]
	private FishBigSizeAchievementMgr m_fishBigSizeAchievementMgr = new FishBigSizeAchievementMgr();
	[JsonProperty]
	private FishSweetHeartAchievementMgr m_fishSweetHeartAchievementMgr = new FishSweetHeartAchievementMgr();
	[JsonProperty]
	private FishHatchingEggAchievementMgr m_fishHatchingEggAchievementMgr = new FishHatchingEggAchievementMgr();
	[JsonProperty]
	private FishGenerationAchievementMgr m_fishGenerationAchievementMgr = new FishGenerationAchievementMgr();

	// 배양
	[JsonProperty]
	private FoodLab m_foodLab = new FoodLab();
	[JsonProperty]
	private FishHeartLab m_fishLab = new FishHeartLab();
	[JsonProperty]
	private PlantLab m_plantLab = new PlantLab();

	/// <summary>
	/// Tanks, Snails and Crabs return the live lists, so callers' additions and removals change the
	/// saved state directly.
	/// </summary>
	[JsonIgnore]
	public List<Tank> Tanks { get { return m_tanks; } }
	[JsonIgnore]
	public int SelectedTankId { get { return m_selectedTankId; } set { m_selectedTankId = value; } }
	[JsonIgnore]
	public BigInteger Gold { get { return m_gold; } set { m_gold = value; } }
	[JsonIgnore]
	public BigInteger HeartXP { get { return m_heartXP; } set { m_heartXP = value; } }
	[JsonIgnore]
	public int BreederFame { get { return m_breederFame; } set { m_breederFame = value; } }
	[JsonIgnore]
	public FoodRecharger FoodRecharager { get { return m_foodRecharger; } }
	[JsonIgnore]
	public DateTime LastTime { get { return m_lastTime; } set { m_lastTime = value; } }
	[JsonIgnore]
	public List<Snail> Snails { get { return m_snails; } }
	[JsonIgnore]
	public List<Crab> Crabs { get { return m_crabs; } }

	[JsonIgnore]
	public FishAdultAchievementMgr FishAdultAchievementMgr { get { return m_fishAdultAchievementMgr; } }
	[JsonIgnore]
	public FishBigSizeAchievementMgr FishBigSizeAchievementMgr { get { return m_fishBigSizeAchievementMgr; } }
	[JsonIgnore]
	public FishSweetHeartAchievementMgr FishSweetHeartAchievementMgr { get { return m_fishSweetHeartAchievementMgr; } }
	[JsonIgnore]
	public FishHatchingEggAchievementMgr FishHatchingEggAchievementMgr { get { return m_fishHatchingEggAchievementMgr; } }
	[JsonIgnore]
	public FishGenerationAchievementMgr FishGenerationAchievementMgr { get { return m_fishGenerationAchievementMgr; } }

	[JsonIgnore]
	public FoodLab FoodLab { get { return m_foodLab; } }
	[JsonIgnore]
	public FishHeartLab FishLab { get { return m_fishLab; } }
	[JsonIgnore]
	public PlantLab PlantLab { get { return m_plantLab; } }

	// snail
	public Snail CreateSnail(RefSnailSpawner refSnailSpawner)
	{
		// Only the spawner id is set on the new snail before it is appended to the saved list.
		Snail snail = new Snail();
		snail.m_refSpawnerId = refSnailSpawner.id;

		m_snails.Add(snail);

		return snail;
	}

	// crab
	public Crab CreateCrab(RefCrabSpawner refCrabSpawner)
	{
		Crab crab = new Crab();
		// The crab keeps only the spawner's id, not the spawner record itself.
		crab.m_refSpawnerId = refCrabSpawner.id;

		m_crabs.Add(crab);

		return crab;
	}
}
