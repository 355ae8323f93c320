using SYVIRIO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Firebase.Analytics;

public class TankUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    #region Editor Methods

    [SerializeField]
    private int m_gachaCost = 1500;                    // 가챠 1회 비용
    [SerializeField]
    private GameObject m_fishPrefab;                   // 물고기 Prefab
    [SerializeField]
    private GameObject m_plantPrefab;                  // 식물	Prefab
    [SerializeField]
    private GameObject m_snailPrefab;
    [SerializeField]
    private GameObject m_crabPrefab;
    [SerializeField]
    private GameObject m_plantRoot;                    // 생성된 식물을 계측구조를 위해 부모 설정(root)
    [SerializeField]
    private GameObject[] m_tankThemas;			       // 수조테마
    [SerializeField]
    private GameObject m_fishesRoot;                         // 생성된 물고기를 계측구조를 위해 부모 설정(root)
    [SerializeField]
    private GameObject m_snailsRoot;
    [SerializeField]
    private GameObject m_crabsRoot;
    [SerializeField]
    private ParticleSystem m_bubleParticle;            // 자동이동에 표시되는 버블 파티클
    [SerializeField]
    private Home m_home;                               // 어항 홈
    [SerializeField]
    private FoodEchoSystem m_foodEchoSystem;           // 먹이 경쟁 시스템
    [SerializeField]
    private FoodRechargerUI m_foodRechargerUI;         // 먹이 충전기 UI
    [SerializeField]
    private ItemBoxSpawner m_itemBoxSpawner;           // ItemBox 생성기
    [SerializeField]
    private RectTransform m_canvasRectTransform;
    [SerializeField]
    private Transform m_goldIconTransform;
    [SerializeField]
    private Transform m_foodIconTransform;
    [SerializeField]
    private Transform m_heartIconTransform;
    [SerializeField]
    private MovingText m_heartMovingText;
    [SerializeField]
    private Transform m_breederFameIconTransform;
    [SerializeField]
    private ScaleUpDownEffect m_breederXPScaleUpDown;          // UI에 표시되는 BreederXP에 적용되는 효과
    [SerializeField]
    private ImageAnimator m_breederXPAnimator;                 // UI에 표시되는 BreederXP에 적용되는 효과
    [SerializeField]
    private AudioSource m_breederXPAudioSource;
    [SerializeField]
    private GameObject m_breederLevelUpFxPrefab;               // BreederLevel 올라갈시 효과 프리팹
    [SerializeField]
    private AutoSlidingBar m_autoSliding;                      // 자동이동을 위한 슬리이딩바
    [SerializeField]
    private GachaMachineUI m_gachaMachineUI;                   // 아이템 뽑는 기계
    [SerializeField]
    private AdultGiftUI m_fishAdultGiftUI;                     // 성체물고기를 받아 아이템을 주는 UI
    [SerializeField]
    private OfflineRewardUI m_offlineRewardUI;                 // 오프라인 보상 UI
    [SerializeField]
    private TankDirtyScratchUI m_tankDirtyScratchUI;           // Dirty Canvas를 Scratch하는 UI
    [SerializeField]
    private DecorationEditorUI m_decorationEditorUI;           // '꾸미기 편집기' UI
    [SerializeField]
    private ExitInfoUI m_exitInfoUI;                           // 게임 종료 물어보기 UI
    [SerializeField]
    private GameObject[] m_toHideUIsWhenScreenShot;            // Screenshot을 찍을 시 가려져이할 UI
    [SerializeField]
    private GameObject m_growthEffectPrefab;                   // 새로운 천체 획득시 이펙트 프리팹
    [SerializeField]
    private Water m_waterManager;                              // 물 표현
    [SerializeField]
    private GameObject m_prefabBubbleParticle;                 // 물고기 버블 파티클
    [SerializeField]
    private GameObject m_prefabEatBubbleParticle;              // 물고기 먹이 먹을시 버블 파티클(파랑)
    [SerializeField]
    private GameObject m_prefabHealingParticle;                // 물고기 치료시 '치료' 파티클
    [SerializeField]
    private GameObject m_prefabBreederXPItemBox;               // HeartXP얻을시 표시되는 ItemBox 프리팹
    [SerializeField]
    private GameObject m_voidBadge;                            // 획득 메뉴 보라색상 Badge
    [SerializeField]
    private GameObject m_internetMallBadge;                    // 인터넷몰 Badge
    [SerializeField]
    private GameObject m_fishLabBadge;                         // 어종 배양 Badge
    [SerializeField]
    private GameObject m_foodBadge;                            // 먹이 Badge
    [SerializeField]
    private FishBowl m_fishBowl;                               // 금붕어어항
    [SerializeField]
    private GoogleAdsManager m_googleAdsManager;
    [SerializeField]
    private AudioSource m_soundFX;
    [SerializeField]
    private Color32[] m_levelColors;
    [SerializeField]
    private GameTutorialUI m_gameTutorialUI;
    [SerializeField]
    private Sprite m_breederLevelSprite;
    [SerializeField]
    private Sprite m_heartSprite;
    [SerializeField]
    private Sprite m_coinSprite;
    [SerializeField]
    private Sprite m_genderMaleSprite;
    [SerializeField]
    private Sprite m_genderFemaleSprite;
    [SerializeField]
    private Sprite m_foodGiftSprite;
    [SerializeField]
    private Sprite m_foodMaxSprite;
    [SerializeField]
    private Sprite m_foodSpeedSprite;
    [SerializeField]
    private Sprite[] m_foodSprites;
    [SerializeField]
    private Sprite m_fishGrowthSprite;
    [SerializeField]
    private FishAdultGiftSystem m_fishAdultGiftSystem; // 성체물고기 선물줌 시스템
    [SerializeField]
    private FishMatingSystem m_fishMatingSystem; // 물고기 짝짓기(HeartXP 생성시키는 시스템)
    [SerializeField]
    private FishStateGenSystem m_fishStateGenSystem; // 물고기 상태 시스템: 아프거나, 충분한 양식 조건이 있는 물고기 생성시키는 시스템
    [SerializeField]
    private HeartGenSystem m_breederXPGenSystem; // Breeder XP 생성 시스템
    [SerializeField]
    private FishQuickInfoSystem m_fishQuickInfoSystem; // 물고기 잠깐 정보보기
    [SerializeField]
    private DecorationQuickInfoSystem m_decorationQuickInfoSystem; // 식물 잠깐 정보보기
    [SerializeField]
    private InternetMallMgr m_internetMallMgr;
    [SerializeField]
    private GameCheatParameter m_cheatParameter;

    #endregion
    #region Private Members

    // Game data
    private int[] m_tankMaxLevels;						// 수조가 최대일때 보이는 스프라이트 수(수조배경)

    private HashSet<FishUI> m_fishes = new HashSet<FishUI>();
    private Dictionary<int, List<Boid>> m_boids = new Dictionary<int, List<Boid>>(); // Flocking group별이 Boid
    private Dictionary<int, int> m_flockingIndexs = new Dictionary<int, int>(); //  같은 Flocking group이에게 Leader지정을 위한 순차적 index
    private HashSet<PlantUI> m_plants = new HashSet<PlantUI>();
    private HashSet<SnailUI> m_snails = new HashSet<SnailUI>();
    private HashSet<CrabUI> m_crabs = new HashSet<CrabUI>();
    private Vector2 fishGoalPos = Vector2.zero;                 // 물고기가 이동하는 위치 화살표
    #endregion
    #region Unity Methods

    // Use this for initialization
    void Awake()
    {
        // ...MGR에서 TankUI.Instance나 new GameObject로 Instance생성시 TankUI가 null일수 있는데 그 문제의 해결을 기존 GameObject에 초기화.
        Singleton<GameMgr>.Instance.TankUI = this;
        // 게임화면에서 Esc눌을시 종료화면으로 이행방식 시스템 적용
        m_exitInfoUI.OnResult = (b) =>
        {
            if (b)
            {
                Singleton<GameMgr>.Instance.TankUI.Save(
            (b2) =>
            {
                Application.Quit();
            });
            }
        };
        this.CanSpawnItemBox = true;
        this.CanOfflineReward = true;
        this.CanFishStateGen = true;  // 앱 실행시 모든 물고기 상태가 활성화
        // 각 어항별 배경꾸안 수조배경의 최대 개수구선
        m_tankMaxLevels = new int[m_tankThemas.Length];
        for(int i = 0; i < m_tankThemas.Length; i++) {
            m_tankMaxLevels[i] = m_tankThemas[i].GetComponentsInChildren<Image>().Length;
        }
        // json로드된 'home'에 대한 처리
        if (null != Singleton<GameMgr>.Instance.LoadedHome)
        {
            LoadFrom(Singleton<GameMgr>.Instance.LoadedHome);
            Singleton<GameMgr>.Instance.LoadedHome = null;
        }
        else
        {
            Tank nTank = new Tank(0);
            this.Home.Tanks.Add(nTank);
            this.SetTank(nTank);
        }
        // 먹이 충전
        m_foodRechargerUI.FoodRecharger = this.FoodRecharger;
        // 인터넷 몰 상품(컨텐츠) 갱신
        this.InternetMallMgr.Refresh();
    }

    void Start()
    {
        // refFoodLab의 fgredo 에대한 기초값(서브젝트) 초기화
        foreach (KeyValuePair<int, RefFoodLab> pair in Singleton<GameMgr>.Instance.RefFoodLab.Records)
        {
            this.FoodLab.AddSubject(pair.Key);
        }
        // 기타. FoodLab(어종 배양) 확인
        this.StartCoroutine(this.CoCheck());
    }
    private IEnumerator CoCheck()
    {
        while (true)
        {
            WaitForSeconds yieldIns = null;
            // Game이 일시 중지된 상황이면 YieldIns 비활성화
            if (!Singleton<GameMgr>.Instance.PauseAll)
            {
                yieldIns = new WaitForSeconds(0.2f);
            }
            // 인터넷몰 갱신 확인
            this.InternetMallMgr.Check();
            yield return yieldIns;
            // 어종 배상(Breder) 갱신 확인
            this.FoodLab.Check();
            this.FishLab.Check();
            this.PlantLab.Check();
            yield return yieldIns;
            // 어항물고기 업적 설정 확인
            bool achievementDone = this.FishBigSizeAchievementMgr.HasDone();
            yield return yieldIns;
            if (!achievementDone)
            {
                achievementDone = this.FishAdultAchievementMgr.HasDone();
                yield return yieldIns;
            }
            HasFishAchievementDone = achievementDone;
        }
    }

    private IEnumerator CoFoodBundle()
    {
        for(int i=0; i<50; i++)
        {
            // screen에서 무작위로 음식 나오기
            this.GenFoodToTank(
                ScreenToCanvasRect(new Vector2(UnityEngine.Random.Range(0, UnityEngine.Screen.width), UnityEngine.Random.Range(UnityEngine.Screen.height / 2, UnityEngine.Screen.height))),
                    false);
            yield return null;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // 아이템박스 생성
        if (this.CanSpawnItemBox)
        {
            m_itemBoxSpawner.Update();
        }
        // 먹이 충전
        m_foodRechargerUI.Update();
        // 먹이 경쟁
        m_foodEchoSystem.Update();
        // 물고기 짝짓기
        m_fishMatingSystem.Update();
        // 물고기 상태
        if (this.CanFishStateGen)
        {
            m_fishStateGenSystem.Update();
        }
        // 물고기 성체 선물
        m_fishAdultGiftSystem.Update();
        // BreederXP
        m_breederXPGenSystem.Update();
        // FishQuickInfo
        m_fishQuickInfoSystem.Update();
        // DecorationQuickInfoSystem
        m_decorationQuickInfoSystem.Update();
        // 메뉴에 표시되는 Badge
        this.m_internetMallBadge.SetActive(this.CanParcelMall || this.CanBlackMall);
        this.m_fishLabBadge.SetActive(this.CanFoodLab);
        this.m_voidBadge.SetActive(this.m_fishStateGenSystem.HaveSickFish || this.m_fishAdultGiftSystem.Have);
        this.m_foodBadge.SetActive(this.FoodRecharger.IsFoodBundle);
        // 자동이동 슬라이딩바
        switch (Singleton<GameMgr>.Instance.GameMenuType)
        {
            case GameMgr.MenuType.Void:
            case GameMgr.MenuType.Food:
                this.m_autoSliding.Update();
                break;
        }
        // Back버튼 구현
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Singleton<GameMgr>.Instance.BackSpaceFunctors.Count == 0)
            {
                m_exitInfoUI.gameObject.SetActive(true);
            }
            else
            { 
                Singleton<GameMgr>.Instance.BackSpaceFunctors[Singleton<GameMgr>.Instance.BackSpaceFunctors.Count-1]();
            }
        }
    }

    /// <summary>
    /// 입력 스크린 좌표를 캔버(물 모습)스 좌표로 변환.
    /// </summary>
    /// <param name="screen">화면 좌표.</param>
    public Vector2 ScreenToCanvasRect(Vector2 screen)
    {
        float wp = m_canvasRectTransform.sizeDelta.x / Screen.width;
        float hp = m_canvasRectTransform.sizeDelta.y / Screen.height;
        return new Vector2((screen.x - Screen.width / 2f) * wp, (screen.y - Screen.height / 2f) * hp);
    }
    /// <summary>
    ///  캔버스 좌표를 screen 좌표로 변환.
    /// </summary>
    /// <returns>The rect to screen.</returns>
    /// <param name="pos">Position.</param>
    public Vector2 CanvasRectToScreen(Vector3 pos)
    {
        float wp = m_canvasRectTransform.sizeDelta.x / Screen.width;
        float hp = m_canvasRectTransform.sizeDelta.y / Screen.height;
        return new Vector2((pos.x / wp) + Screen.width / 2f, (pos.y / hp) + Screen.height / 2f);
    }

    public Vector2 CanvasRectSize()
    {
        return m_canvasRectTransform.sizeDelta;
    }

    /// <summary>
    /// World space 위치값을 Canvas 로컬 위치로 변환.
    /// </summary>
    /// <returns>The pos to canvas rect.</returns>
    /// <param name="pos">Position.</param>
    public Vector3 WorldPosToCanvasRect(Vector3 pos)
    {
        return new Vector3(pos.x / m_canvasRectTransform.localScale.x, pos.y / m_canvasRectTransform.localScale.y, 0.0f);
    }
    /// <summary>
    /// x위치에서 물위치의 x위치 Y 얻기 
    /// </summary>
    /// <param name="xPos">world space에서 채취된 x position</param>
    public float WaterTopPosition(float xPos)
    {
        Vector3 screen = CanvasRectToScreen(new Vector3(xPos, 0, 0));
        Vector3 world = Camera.main.ScreenToWorldPoint(screen + GameMgr.CAMERA_VIEW);
        Vector2 canvasPos = Vector2.zero;
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, new Vector3(0.0f, m_waterManager.TopPosition(world.x), 0));
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_canvasRectTransform, screenPos, Camera.main, out canvasPos);
        return canvasPos.y;
    }
    /// <summary>
    /// 물에 충격을 주다
    /// </summary>
    /// <param name="pos">충격이 발생하는 캔버스 위치 좌표.</param>
    /// <param name="mass">충격계수. 양수는 위로 물이 오르고 음수이면 반대임.</param>
    public void SplashWater(Vector3 pos, float mass)
    {
        Vector3 screen = CanvasRectToScreen(pos);
        m_waterManager.Splash(Camera.main.ScreenToWorldPoint(screen + GameMgr.CAMERA_VIEW).x, mass);
    }
    /// <summary>
    /// 물고기 생성
    /// </summary>
    public FishUI CreateFish(Vector3 pos, RefFishSpawner refFishSpawner)
    {
        Fish fish = Tank.CreateFish(refFishSpawner);
        fish.m_maxSize = refFishSpawner.size[1] * Mathf.Lerp(0.8f, 0.9f, UnityEngine.Random.Range(0, 1.0f));
        FishUI fishUI = LoadFish(fish);
        // 생성된 물고기 통계
        FirebaseAnalytics.LogEvent(
    FirebaseAnalytics.EventSelectContent,
    new Parameter(
        FirebaseAnalytics.ParameterItemName, "CreateFish:"+fishUI.Fish.m_refFishSpawnerId));
        SplashWater(pos, -0.1f);
        return fishUI;
    }

    private FishUI LoadFish(Fish fish)
    {
        GameObject fishObj = Instantiate(m_fishPrefab);
        fishObj.transform.SetParent(m_fishesRoot.transform);
        fishObj.transform.localPosition = fish.m_pos;
        fishObj.transform.localScale = Vector3.one;
        FishUI fishUI = fishObj.GetComponent<FishUI>();
        fishUI.Fish = fish;
        fishUI.RefFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(fish.m_refFishSpawnerId);
        // 물고기 군무그루에 Boid 추가
        AddFishUIToBoids(fishUI);
        m_fishes.Add(fishUI);
        return fishUI;
    }
    // 해당 Boid
    private void AddFishUIToBoids(FishUI fishUI)
    {
        List<Boid> boids = null;
        if(this.m_boids.ContainsKey(fishUI.FlockingGroup))
        {
            boids = this.m_boids[fishUI.FlockingGroup];
        } else
        {
            boids = new List<Boid>();
            this.m_boids.Add(fishUI.FlockingGroup, boids);
        }
        boids.Add(fishUI.Boid);
    }

    public PlantUI CreatePlant(RefPlantSpawner refPlantSpawner)
    {
        PlantUI plantUI = this.LoadPlant(Tank.CreatePlant(refPlantSpawner));
        FirebaseAnalytics.LogEvent(
    FirebaseAnalytics.EventSelectContent,
    new Parameter(
        FirebaseAnalytics.ParameterItemName, "CreatePlant:" + plantUI.Plant.m_refPlantSpawnerId));
        return plantUI;
    }
    // 식물
    private PlantUI LoadPlant(Plant plant)
    {
        Vector3 pos = Vector3.zero;   //  캔버스 중심
        GameObject plantObj = Instantiate(m_plantPrefab);
        plantObj.transform.SetParent(m_plantRoot.transform);
        plantObj.transform.position = pos;
        plantObj.transform.localScale = m_plantPrefab.transform.localScale;
        PlantUI plantUI = plantObj.GetComponent<PlantUI>();
        plantUI.Plant = plant;
        plantUI.RefPlantSpawner = Singleton<GameMgr>.Instance.RefPlantSpawners.Get(plant.m_refPlantSpawnerId);
        m_plants.Add(plantUI);
        return plantUI;
    }
    // 달팽이
    public SnailUI CreateSnail(Vector3 pos, RefSnailSpawner refSnailSpawner)
    {
        SnailUI snailUI = this.LoadSnail(this.Home.CreateSnail(refSnailSpawner));
        FirebaseAnalytics.LogEvent(
    FirebaseAnalytics.EventSelectContent,
    new Parameter(
        FirebaseAnalytics.ParameterItemName, "CreateSnail:" + snailUI.Snail.m_refSpawnerId));
        SplashWater(pos, -0.1f);
        return snailUI;
    }
    private SnailUI LoadSnail(Snail snail)
    {
        GameObject snailObj = Instantiate(m_snailPrefab);
        snailObj.transform.SetParent(m_snailsRoot.transform);
        snailObj.transform.localPosition = snail.m_pos;
        snailObj.transform.localScale = Vector3.one;
        SnailUI snailUI = snailObj.GetComponent<SnailUI>();
        snailUI.Snail = snail;
        snailUI.RefSnailSpawner = Singleton<GameMgr>.Instance.RefSnailSpawners.Get(snail.m_refSpawnerId);
        m_snails.Add(snailUI);
        return snailUI;
    }
    // 게
    public CrabUI CreateCrab(Vector3 pos, RefCrabSpawner refCrabSpawner)
    {
        CrabUI crabUI = this.LoadCrab(this.Home.CreateCrab(refCrabSpawner));
        FirebaseAnalytics.LogEvent(
    FirebaseAnalytics.EventSelectContent,
    new Parameter(
        FirebaseAnalytics.ParameterItemName, "CreateCrab:" + crabUI.Crab.m_refSpawnerId));
        SplashWater(pos, -0.1f);
        return crabUI;
    }
    private CrabUI LoadCrab(Crab crab)
    {
        GameObject crabObj = Instantiate(m_crabPrefab);
        crabObj.transform.SetParent(m_crabsRoot.transform);
        crabObj.transform.localPosition = crab.m_pos;
        crabObj.transform.localScale = Vector3.one;
        CrabUI crabUI = crabObj.GetComponent<CrabUI>();
        crabUI.Crab = crab;
        crabUI.RefCrabSpawner = Singleton<GameMgr>.Instance.RefCrabSpawners.Get(crab.m_refSpawnerId);
        m_crabs.Add(crabUI);
        return crabUI;
    }
    #endregion

    #region Properties

    public FoodEchoSystem FoodEchoSystem { get { return m_foodEchoSystem; } }
    public HashSet<PlantUI> Plants { get { return m_plants; } }
    public HashSet<FishUI> Fishes { get { return m_fishes; } }
    public Dictionary<int, List<Boid>> Boids { get { return m_boids; } }
    // UI 표시
    public Transform GoldIconTransform { get { return m_goldIconTransform; } }
    public Transform FoodIconTransform { get { return m_foodIconTransform; } }
    public Transform HeartIconTransform { get { return m_heartIconTransform; } }
    public Transform BreederFameIconTransform { get { return m_breederFameIconTransform; } }
    // 어항 내 현재 어항 레벨에 따른 최대 물고기 수
    public int FishLimit { get { return FishLimit2(this.Tank.Level); } }
    public int FishLimit2(int level)
    {
        return 3 + Mathf.Min(level - 1, 30); // 최대 33개로 임의로 제한
    }

    // 어항 내 현재 어항 레벨에 따른 최대 설치 장식물 수
    public int DecorationCount { get { return DecorationCount2(this.Tank.Level); } }
    public int DecorationCount2(int level)
    {
        return level;
    }
    // 수조 레벨에 따른 큰 먹이가 나올 확률(Percent)
    public float BigFoodPercent { get { return BigFoodPercent2(this.Tank.Level); } }
    public float BigFoodPercent2(int level)
    {
        return Mathf.Log(level, 1.5f);
    }
    // 감사 먹이 최소 개수.
    public int GiftFoodMin { get { return GiftFoodMin2(this.Tank.Level); } }
    public int GiftFoodMin2(int level)
    {
        return 5;
    }
    // 감사 먹이 최대 개수. 수조 레벨에 거름.
    public int GiftFoodMax { get { return GiftFoodMax2(Tank.Level); } }
    public int GiftFoodMax2(int level)
    {
        return 10 + (int)Mathf.Log(level, 1.5f);
    }
    // 수조 추가에 필요한 coin
    public int CoinToAddTank { get { return Home.Tanks.Count * GameMgr.ADD_TANK_COIN; } }
    // 수조 추가 가능
    public bool CanAddTank { get { return CoinToAddTank < Gold && this.Home.Tanks.Count < GameMgr.TANK_LIMIT_MAX; }  } 
    // 물고기 레벨업하기 위한 양식 포인트
    public BigInteger HeartToLevelUpTank(Tank tank)
    {
        return this.GetHeartToLevelUpTank(tank.Level) + this.GetHeartToLevelUpTank(10) * tank.Id;
    }

    private BigInteger GetHeartToLevelUpTank(int level)
    {
        return level * level * (300 + (level / 5) * 300);
    }

    // 현재 수마 레벨업 가능
    public bool CanLevelUpTank(Tank tank)
    {
        return HeartToLevelUpTank(tank) <= HeartXP && tank.Level < SYVIRIO.Singleton<GameMgr>.Instance.TankUI.GetTankMaxLevel(tank.Id);
    }
    // 수조 최대 개수
    public int TankLimit { get { return GameMgr.TANK_LIMIT_MAX; } }
    // Gold 지정된 Getter/Setter
    public BigInteger Gold { get { return Home.Gold; } set { Home.Gold = value; } }
    // UI 읽기 전용 스프라이트
    public Sprite BreederLevelSprite { get { return m_breederLevelSprite; } }
    public Sprite HeartSprite { get { return m_heartSprite; } }
    public Sprite CoinSprite { get { return m_coinSprite; } }
    public Sprite FoodGiftSprite { get { return m_foodGiftSprite; } }
    public Sprite FoodMaxSprite { get { return m_foodMaxSprite; } }
    public Sprite FoodSpeedSprite { get { return m_foodSpeedSprite; } }
    public Sprite[] FoodSprites { get { return m_foodSprites; } }
    public Sprite FishGrowthSprite { get { return m_fishGrowthSprite; } }

    // HeartXP Getter, Setter 
    public BigInteger HeartXP { get { return (Home.HeartXP); } set { Home.HeartXP = value; } }
    // BreederFame Getter, Setter 
    public int BreederFame { get { return (Home.BreederFame); } set { Home.BreederFame = value; } }
    // FoodRecharge
    public FoodRecharger FoodRecharger { get { return this.Home.FoodRecharager; } }
    /// <summary>
    /// 새로운 천체 획득 이펙트 생성
    /// </summary>
    public GameObject CreateGrowthEffect()
    {
        return Instantiate(m_growthEffectPrefab);
    }
    // 업적 완료시 호출
    public bool HasFishAchievementDone { get; set; }
    // 인터넷 몰 가능. 오픈베타전(첫 배포판)에 2레벨에서 처음으로 잠김/풀림.
    public bool CanFishMall { get; set; }
    // 소포몰. level30 되면 잠김/풀림
    public bool CanParcelMall { get; set; }
    // 암거래몰. level100 되면 잠김/풀림.
    public bool CanBlackMall { get; set; }
    // 어종 배상. Lab menu bar가 보이지안도록 할지 말지 
    public bool CanFoodLab { get; set; }
    // 어종 배양. Lab menu bar가 보이지안도록 할지 말지 
    public bool CanFishLab { get; set; }
    // 식물 배양. Lab menu bar가 보이지안도록 할지 말지 
    public bool CanPlantLab { get; set; }
    // 물고기 성장 계산중
    public int DoingFishGrowthEffect { get; set; }

    /// <summary>
    /// 양식 정보 변객 경우
    /// </summary>
    public void RunHeartFx()
    {
        this.m_breederXPAudioSource.Play();
        this.m_breederXPScaleUpDown.Play();
        this.m_breederXPAnimator.ChangeClip("highlight", 0.2f, "idle");

    }

    public void IncHeartXP(BigInteger xp, bool fx)
    {
        if(fx)
        {
            m_heartMovingText.Value = (xp > 0) ? string.Format("+{0}", xp.WithNumericUnit()) : string.Format("{0}", xp.WithNumericUnit());
            RunHeartFx();
        }
        this.HeartXP += xp;
        if(this.HeartXP < 0)
        {
            this.HeartXP = 0;
        }
    }
    /// <summary>
    /// 음식 패키지 획득시
    /// </summary>
    public void OnFoodBundle()
    {
        if (!FoodRecharger.IsFoodBundle)
            return;

        FoodRecharger.FoodBundle = 0;
        StartCoroutine(CoFoodBundle());
    }

    /// <summary>
    /// 수조에서 식물 판매
    /// </summary>
    public void OnSellPlant(PlantUI plantUI)
    {
        Gold += plantUI.SellCoin;
        RemovePlant(plantUI);
    }

    public void RemovePlant(PlantUI plantUI)
    {
        FirebaseAnalytics.LogEvent(
    FirebaseAnalytics.EventSelectContent,
    new Parameter(
        FirebaseAnalytics.ParameterItemName, "RemovePlant:" + plantUI.Plant.m_refPlantSpawnerId));
        Tank.RemovePlant(plantUI.Plant);
        m_plants.Remove(plantUI);
        Destroy(plantUI.gameObject);
    }

    public void RemoveFish(FishUI fishUI)
    {
        FirebaseAnalytics.LogEvent("RemoveFish:" + fishUI.Fish.m_refFishSpawnerId);
        Tank.RemoveFish(fishUI.Fish);
        m_fishMatingSystem.RemoveFish(fishUI);
        m_fishStateGenSystem.RemoveFish(fishUI);
        m_fishAdultGiftSystem.RemoveFish(fishUI);
        m_breederXPGenSystem.CalcXP(); // HeartXP 재계산
        m_fishes.Remove(fishUI);
        // Flocking Group에서 Boind 삭제
        m_boids[fishUI.FlockingGroup].Remove(fishUI.Boid);
        Destroy(fishUI.gameObject);
    }
    /// <summary>
    /// 다 자른 물고기 경우 성체물고기로 이행되여 할일
    /// </summary>
    /// <param name="fishUI">Fish user interface.</param>
    public void OnGrowthToAdultFish(FishUI fishUI)
    {
        FishLab.AddSubject(fishUI.RefFishSpawner.id);
        // 물고기 상태 이상도록
        this.FishStateGenSystem.AddAdultFish(fishUI);
        // 성체물고기 선물 적용
        this.m_fishAdultGiftSystem.AddAdultFish(fishUI);
        // 물고기 성장이 ItemBox 표시
        this.ItemBoxSpawner.CreateAdultFishItemBox(fishUI.transform.localPosition, fishUI.RefFishSpawner.id, true);
        // BigSize물고기 업적 갱종: 최대 크기 [대족] 갱종    
        this.FishBigSizeAchievementMgr.RefreshBigSize(fishUI.RefFishSpawner.id, fishUI.Size);
        FirebaseAnalytics.LogEvent(
FirebaseAnalytics.EventSelectContent,
new Parameter(
    FirebaseAnalytics.ParameterItemName, "OnGrowthToAdultFish:" + fishUI.RefFishSpawner.id));
    }

    /// <summary>
    /// 오프라인 보상 보여주기
    /// </summary>
    private void ShowOfflineReward()
    {
        if (!this.CanOfflineReward)
        {
            return;
        }
        // 이전 게임작업에 위한 예외처리
        if (DateTime.MinValue != this.Home.LastTime)
        {
            TimeSpan timeSpan = DateTime.Now - this.Home.LastTime;
            // 최소 10분동안 화면이 꺼져잇으면 보상 적용
            if (timeSpan.TotalSeconds > GameMgr.OFFLINE_REWARD_TIME)
            {
                m_tankDirtyScratchUI.OnComplete = () =>
                {
                    m_offlineRewardUI.RewardTime = (float)timeSpan.TotalSeconds;
                    m_offlineRewardUI.gameObject.SetActive(true);
                };
                m_tankDirtyScratchUI.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 게임 퍼즈시 처리
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // 다시재개
        if (!pauseStatus)
        {
            this.ShowOfflineReward();
        }
        else
        {
#if UNITY_ANDROID
            // 게임 저장
            this.Save((b) =>
            {
            }
            );
#endif

        }
    }
    /// <summary>
    /// 장식물(식물) 정보 확인하기
    /// </summary>
    /// <param name="plant">Plant.</param>
    public void OnShowPlantInfo(PlantUI plant)
    {
        this.m_fishQuickInfoSystem.CloseInfo();
        this.m_decorationQuickInfoSystem.ShowInfo(plant);
        FirebaseAnalytics.LogEvent(
FirebaseAnalytics.EventSelectContent,
new Parameter(
FirebaseAnalytics.ParameterItemName, "OnShowPlantInfo"));
    }
    /// <summary>
    /// 물고기 정보 확인하기
    /// </summary>
    /// <param name="fish">Fish.</param>
    public void OnShowFishInfo(FishUI fish)
    {
        this.m_decorationQuickInfoSystem.CloseInfo();
        this.m_fishQuickInfoSystem.ShowInfo(fish);
        FirebaseAnalytics.LogEvent("OnShowFishInfo");
    }

    public void OnAdultGift(FishUI fish)
    {
        m_gachaMachineUI.BaseScore = fish.RefFishSpawner.baseScore;
        m_gachaMachineUI.gameObject.SetActive(true);
        m_fishAdultGiftSystem.RemoveFish(fish);
        FirebaseAnalytics.LogEvent(
   FirebaseAnalytics.EventSelectContent,
   new Parameter(FirebaseAnalytics.ParameterItemName, "OnAdultGift"));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // 정보창 닫기
        this.m_fishQuickInfoSystem.CloseInfo();
        this.m_decorationQuickInfoSystem.CloseInfo();
        switch (Singleton<GameMgr>.Instance.GameMenuType)
        {
            case GameMgr.MenuType.Void:
                break;
            case GameMgr.MenuType.Food:
                {
                    if (this.FoodRecharger.Food > 0)
                    {
                        this.GenFoodToTank(
                            ScreenToCanvasRect(eventData.position), true
                            );
                        this.FoodRecharger.FoodBundle++;
                    }
                }
                break;
            default:
                break;
        }
    }

    // 수조내에 먹이 생성하기
    private void GenFoodToTank(Vector2 tabPos, bool decFood)
    {
        FoodLabSubject foodLabSubject = Singleton<GameMgr>.Instance.TankUI.FoodLab.GetSubject(GameMgr.FOOD_LAB_ID_FOR_NUTRITIOUS_VALUE);
        int curLevel = foodLabSubject.Level;
        if (UnityEngine.Random.Range(0.0f, 1.0f) >= (1.0f - foodLabSubject.FoodRatio))
        {
            curLevel += 1;
        }
        int nextLevel = curLevel + 1;
        bool isBigFood = false;
        int gravity = 1;
        if (UnityEngine.Random.Range(100.0f, 0.0f) <= this.BigFoodPercent)
        {
            isBigFood = true;
            gravity *= 10;
        }
        FoodUI foodUI = m_foodEchoSystem.CreateFood(tabPos, transform, curLevel, nextLevel, gravity, isBigFood);
        if (decFood)
        {
            this.FoodRecharger.Food -= 1;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_autoSliding.Show = true;
        // 물고기 이동
        fishGoalPos = ScreenToCanvasRect(eventData.position);
        m_bubleParticle.transform.localPosition = fishGoalPos;
        m_bubleParticle.Play();
        // 물고기 이동에 따른 수면 충격 주기
        this.SplashWater(fishGoalPos, -0.1f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_bubleParticle.Stop();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        m_autoSliding.Show = true;
        // 물고기 이동
        fishGoalPos = ScreenToCanvasRect(Input.mousePosition);
        m_bubleParticle.transform.localPosition = fishGoalPos;
        switch (Singleton<GameMgr>.Instance.GameMenuType)
        {
            case GameMgr.MenuType.Void:
                foreach (FishUI fish in Fishes)
                {
                    if (this.m_fishQuickInfoSystem.FishUI == fish)
                    {
                        continue;
                    }
                    fish.RunCome = fishGoalPos;
                }
                break;
        }
        // 물고기 이동에 따른 수면 충격 주기
        this.SplashWater(fishGoalPos, -0.05f);
    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }
    #endregion
    #region Fx

    public void FxFishBubbles(GameObject obj)
    {
        GameObject fx = GameObject.Instantiate<GameObject>(m_prefabBubbleParticle);
        fx.transform.SetParent(obj.transform);
        fx.transform.localPosition = Vector3.zero;
        fx.transform.localScale = Vector3.one;
        ParticleSystem ps = fx.GetComponent<ParticleSystem>();
        ps.Play();
        GameObject.Destroy(fx, 5.0f);
    }
    public void FxFishEatBubbles(GameObject obj, Vector3 pos)
    {
        GameObject fx = GameObject.Instantiate<GameObject>(m_prefabEatBubbleParticle);
        fx.transform.SetParent(obj.transform);
        fx.transform.localPosition = pos;
        fx.transform.localScale = Vector3.one;
        ParticleSystem ps = fx.GetComponent<ParticleSystem>();
        ps.Play();
        GameObject.Destroy(fx, 5.0f);
    }

    public void FxFishHealing(GameObject obj)
    {
        GameObject fx = GameObject.Instantiate<GameObject>(m_prefabHealingParticle);
        fx.transform.SetParent(obj.transform);
        fx.transform.localPosition = Vector3.zero;
        fx.transform.localScale = Vector3.one;
        ParticleSystem ps = fx.GetComponent<ParticleSystem>();
        ps.Play();
        GameObject.Destroy(fx, 5.0f);
    }
    #endregion

    #region Waters

    public Water WaterManager { get { return m_waterManager; } }

    #endregion
    #region ItemBox

    public ItemBoxSpawner ItemBoxSpawner { get { return this.m_itemBoxSpawner; } }
    public bool CanSpawnItemBox { get; set; }
    #endregion

    #region Mall
    public InternetMallMgr InternetMallMgr
    {
        get { return this.m_internetMallMgr; }
    }

    #endregion
    #region 금붕어어항
    public FishBowl FishBowl
    {
        get { return this.m_fishBowl; }
    }

    #endregion
    #region 업적

    public FishAdultAchievementMgr FishAdultAchievementMgr
    {
        get { return this.m_home.FishAdultAchievementMgr; }
    }

    public FishBigSizeAchievementMgr FishBigSizeAchievementMgr
    {
        get { return this.m_home.FishBigSizeAchievementMgr; }
    }
    public FishSweetHeartAchievementMgr FishSweetHeartAchievementMgr
    {
        get { return this.m_home.FishSweetHeartAchievementMgr; }
    }
    public FishHatchingEggAchievementMgr FishHatchingEggAchievementMgr
    {
        get { return this.m_home.FishHatchingEggAchievementMgr; }
    }
    public FishGenerationAchievementMgr FishGenerationAchievementMgr
    {
        get { return this.m_home.FishGenerationAchievementMgr; }
    }

    #endregion

    #region LAB 배양
    public FoodLab FoodLab
    {
        get { return this.m_home.FoodLab; }
    }
    public FishHeartLab FishLab
    {
        get { return this.m_home.FishLab; }
    }
    public PlantLab PlantLab
    {
        get { return this.m_home.PlantLab; }
    }
    #endregion

    #region AI
    public FishMatingSystem FishMatingSystem
    {
        get { return this.m_fishMatingSystem; }
    }
    public FishStateGenSystem FishStateGenSystem
    {
        get { return this.m_fishStateGenSystem; }
    }
    public FishAdultGiftSystem FishAdultGiftSystem
    {
        get { return this.m_fishAdultGiftSystem; }
    }
    public HeartGenSystem BreederXPGenSystem
    {
        get { return this.m_breederXPGenSystem; }
    }
    #endregion

    #region 수조 편집기(신규)
    public DecorationEditorUI DecorationEditorUI
    {
        get { return this.m_decorationEditorUI; }
    }
    #endregion

    #region Screenshot
    public void HideUIsWhenScreenShot(bool b)
    {
        foreach(GameObject each in this.m_toHideUIsWhenScreenShot)
        {
            each.gameObject.SetActive(b);
        }
    }
    #endregion

    #region Writing Data
    public Home Home
    {
        get { return this.m_home; }
    }

    public Tank Tank { get; set; }
    #endregion
    #region Cheat 설정
    public GameCheatParameter GameCheatParameter
    {
        get { return m_cheatParameter; }
    }
    #endregion

    public GoogleAdsManager GoogleAdsManager
    {
        get { return this.m_googleAdsManager; }
    }
    public AudioSource SoundFX
    {
        get { return this.m_soundFX; }
    }
    /// <summary>
    /// 게임 성별별 스프라이트
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Sprite GetGenderSprite(GameMgr.Gender type)
    {
        return GameMgr.Gender.Male == type ? m_genderMaleSprite : m_genderFemaleSprite;
    }

    public bool CanEditDecoration { get; set; }
    public bool CanOfflineReward { get; set; }
    public bool CanFishStateGen { get; set; }
    // 수조별 최대 장식물 수
    public int DecorationLimit { get { return GetTankMaxLevel(this.Tank.Id); } }
    public int DecorationLimit2(int tankId)
    {
        return GetTankMaxLevel(tankId);
    }
    // 어항에 있는 종류별 물고기 갯수
    public int GetFishTypeCount(GameMgr.FishType fishType, float ageEG)
    {
        int count = 0;
        foreach (FishUI fish in this.Fishes)
        {
            if(fish.Age < ageEG)
            {
                continue;
            }
            if (GameMgr.FishType.Count == fishType)
            {
                count++;
            } else if (fish.FishType == fishType)
            {
                count++;
            }
        }
        return count;
    }

    // 어항에 있는 RefSpawen.id 물고기 갯수
    public int GetFishRefIDCount(int refId, float ageEG)
    {
        int count = 0;
        foreach (FishUI fish in this.Fishes)
        {
            if(fish.Age < ageEG)
            {
                continue;
            }
            if (fish.RefFishSpawner.id == refId)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// 수조 레벨 색상(활성화/비활성화)
    /// </summary>
    /// <returns>Level color.</returns>
    /// <param name="idx">Index.</param>
    public Color LevelColor(int idx)
    {
        return m_levelColors[idx];
    }
    #region 게임 Save/Load

    private void SaveForAndroid(System.Action<bool> callback)
    {
        if(Singleton<GameMgr>.Instance.IsGuestMode)
        {
            // 게스트 모드: 기기에 저장
            SaveLoad.SaveWithJsonFormatterToPlayerPrefs("myfish.txt", Home);
        }
        // 서버에 게임 데이터 저장
        StartCoroutine(ThirdParty.JCGSSDKMgr.Instance.CoSaveGameDataForFenvoVo(Home, callback));
    }
    // game 종료시 게임정보 File에 저장
    public void Save(System.Action<bool> callback)
    {
        Home.LastTime = DateTime.Now;
#if UNITY_ANDROID
        SaveForAndroid(callback);
#endif
    }
    // json로부터 구성된 Home class로부터 로딩
    public void LoadFrom(Home home)
    {
        // home 정보를 통한 Temporary 인스턴스화
        m_home = home;
        // 달팽이 제거
        foreach (SnailUI child in m_snails)
        {
            child.StopAllCoroutines();
            Destroy(child.gameObject);
        }
        m_snails.Clear();
        // 달팽이 생성
        foreach (Snail snail in m_home.Snails)
        {
            LoadSnail(snail);
        }
        // 게 제거
        foreach (CrabUI child in m_crabs)
        {
            child.StopAllCoroutines();
            Destroy(child.gameObject);
        }
        m_crabs.Clear();
        // 게 생성
        foreach (Crab crab in m_home.Crabs)
        {
            LoadCrab(crab);
        }
        // 수조 지정
        SetTank(home.Tanks[Home.SelectedTankId]);
        this.ShowOfflineReward();
        this.m_gameTutorialUI.gameObject.SetActive(false);

    }
    // 수조에 있는 물고기 등으로부터 구성된 Tank instance에서 수조 정보 지정
    public void SetTank(Tank tank)
    {
        foreach (GameObject child in m_tankThemas)
        {
            child.gameObject.SetActive(false);
        }
        this.Tank = tank;
        Home.SelectedTankId = tank.Id;
        // 물고기 제거
        foreach (FishUI child in m_fishes)
        {
            child.StopAllCoroutines();
            Destroy(child.gameObject);
        }
        m_fishes.Clear();
        m_boids.Clear();
        m_flockingIndexs.Clear();
        
        // 물고기 상태 초기화
        this.FishStateGenSystem.Clear();
        this.FishMatingSystem.Clear();
        m_fishAdultGiftSystem.Clear();
        // 식물 제거
        foreach (PlantUI child in m_plants)
        {
            child.StopAllCoroutines();
            Destroy(child.gameObject);
        }
        m_plants.Clear();
        // 먹이 제거
        m_foodEchoSystem.Clear();
        foreach (Food food in tank.Foods)
        {
            m_foodEchoSystem.LoadFood(food, transform);
        }
        // 물고기 생성
        foreach (Fish fish in tank.Fishes)
        {
            LoadFish(fish);
        }
        // 식물 생성
        foreach (Plant plant in tank.Plants)
        {
            LoadPlant(plant);
        }
        // 수조배경 지정
        this.EnableTankDecos(false);
    }
    public int GetTankMaxLevel(int tankId)
    {
        if (tankId >= m_tankMaxLevels.Length)
        {
            return 0;
        }
        else
        {
            return m_tankMaxLevels[tankId];
        }
    }
    #endregion

    #region 수조
    // nextMesh.img -> m_curMesh.img로 효과낸
    private IEnumerator CoEnableDeco2 (BackgroundChanger backgroundChanger, Image prevImage, Image nextImage)
    {
        // image 초기 불투명 처리 와 PreProcess(옵션성격임) 이후 StartChange 하기전 종료요인 산출
        // 도중에 pause상황 나오지 안도록 하기 위한 PreLoad과정
        List<BackgroundChanger.Desc> descs = backgroundChanger.PreProcess(prevImage, nextImage);
        while (Singleton<GameMgr>.Instance.PauseAll)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        backgroundChanger.StartChange(prevImage, nextImage, descs);
    }
    /// <summary>
    /// 수조배경 지정(tank.level[1..m_curTankMaxLevel])에 의한 배경설정.
    /// 단, 물방울등의 Decoration 추가 가능.
    /// tank.level에 의해서 수조배경을 구성하고 Decoration을 나열할 sprite 배열을 구성할지 고려해야함.
    /// 예. (tank.level = 1) 아무것도 없음 -> (tank.level = 2) tank.level에 해당하는 배경만 이벤트 적용 -> (tank.level >= 3) tank.level-2 && 작은물방울.
    /// </summary>
    /// <returns>The deco.</returns>
    /// <param name="prevImage">Previ image.</param>
    /// <param name="nextImage">Next image.</param>
    private IEnumerator CoEnableDeco(Image prevImage, Image nextImage)
    {
        BackgroundChanger backgroundChanger = this.GetComponentInChildren<BackgroundChanger>();
        // 효과 진행
        this.StartCoroutine(this.CoEnableDeco2(backgroundChanger, prevImage, nextImage));

        // nextMesh.img -> m.curMesh.img로 효과낸
        prevImage.color = new Color(0.3f, 0.3f, 0.3f);
        prevImage.enabled = true;
        prevImage.fillAmount = 1.0f;
        nextImage.enabled = true;
        nextImage.fillAmount = 0.0f;
        float speed = 0.2f;
        float elpased = 0.0f;
        while (elpased < 1.0f)
        {
            if(Singleton<GameMgr>.Instance.PauseAll)
            {
                yield return null;
                continue;
            }
            elpased += Time.deltaTime * speed;
            nextImage.fillAmount = elpased;
            yield return null;
        }
        prevImage.sprite = null;
        prevImage.enabled = false;
        backgroundChanger.CanFinish = true;
    }
    /// <summary>
    /// 수조배경 지정(tank.level[1..m_curTankMaxLevel])에 의한 배경설정.
    /// 단, 물방울등의 Decoration 추가 가능.
    /// tank.level에 의해서 수조배경을 구성하고 Decoration을 나열할 sprite 배열을 구성할지 고려해야함.
    /// 예. (tank.level = 1) 아무것도 없음 -> (tank.level = 2) tank.level에 해당하는 배경만 이벤트 적용 -> (tank.level >= 3) tank.level-2 && 작은물방울.
    /// </summary>
    /// <param name="isEffect">이전 tank.level의 배경꾸 사라지는 효과 설정.</param>
    public void EnableTankDecos(bool isEffect)
    {
        if (Tank.Id < m_tankThemas.Length)
        {
            m_tankThemas[Tank.Id].gameObject.SetActive(true);
            Image[] images = m_tankThemas[Tank.Id].GetComponentsInChildren<Image>();
            // Tank레벨 1에상항 데코 보여주지 안도록 설성
            if (this.Tank.Level == 1)
            {
                images[this.Tank.Level-1].enabled = true;
                return;
            }
            if (this.Tank.Level <= images.Length)
            {
                foreach (Image image in images)
                {
                    image.enabled = false;
                }
                if (isEffect)
                {
                    this.StartCoroutine(this.CoEnableDeco(images[Tank.Level - 2], images[Tank.Level - 1]));
                }
                else
                {
                    int idx = 0;
                    foreach (Image image in images)
                    {
                        if (idx < (Tank.Level - 1))
                        {
                            image.sprite = null;
                        }
                        idx++;
                    }
                    images[Tank.Level - 1].enabled = true;
                }
            }
        }
    }


    #endregion

}
