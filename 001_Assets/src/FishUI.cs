/*
 * Controls one fish in the tank: its look, its swimming and how it grows. Start reads the fish's
 * spawner record and sprite clips and registers the fish with the tank's achievement, mating and
 * gift systems. It then runs two endless coroutines. CoMoveTurn picks a food target every few
 * seconds, and CoMove moves the fish each frame, in priority order, toward a mate, toward food,
 * away from a point, toward a point, or with its flock. Eating adds XP and can level the fish up,
 * which plays a growth effect; an adult's food instead fills its egg gauge. All coroutines share
 * the Fish data record and the Pause flag: growth and hatching set Pause, and CoDropGrowthEffect
 * clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SYVIRIO;

public class FishUI : MonoBehaviour
{
    enum SoundFXType
    {
        Eat
    }
    [SerializeField]
    Image m_infoButton;
    [SerializeField]
    Image m_adultGiftButton;
    [SerializeField]
    GameObject m_adultSweetHeartButton;
    [SerializeField]
    GameObject m_eggButton;
    [SerializeField]
    GuageBar m_xpGuageBar;
	[SerializeField]
	GuageBar m_eggGuageBar;
	[SerializeField]
    GameObject m_loveObject;
    [SerializeField]
    ParticleSystem m_loveParticleSystem;
    [SerializeField]
    Fish m_fish;
    [SerializeField]
    private float m_foodFollowingSpeed = 200f;
    [SerializeField]
    private float m_runawaySpeed = 100f;
    /// <summary>
    /// Half-range of each random velocity component from newVelocity.
    /// </summary>
    [SerializeField]
    private float m_accel = 10f;
    /// <summary>
    /// Each frame of free swimming, a new goal speed is picked with chance 10 / m_accelRandom, so
    /// 2% per frame at 500.
    /// </summary>
    [SerializeField]
    private float m_accelRandom = 500f;
    /// <summary>
    /// Seconds between food searches in CoMoveTurn. It is read again on each pass, so changes take
    /// effect at the next wait.
    /// </summary>
    [SerializeField]
    private float m_reactionTime = 5f;
    [SerializeField]
    SpriteRenderer m_spriteRenderer;
    [SerializeField]
    SpriteAnimator m_spriteAnimator;
    [SerializeField]
    _2dxFX_Scratch m_stateScratch;

    [SerializeField]
    AudioClip[] m_audioClips;

    /// <summary>
    /// Flocking state for this fish. Every CoMove branch writes its location and velocity so the
    /// flock and GetAngle see where the fish actually is.
    /// </summary>
    Boid m_boid = new Boid();
    /// <summary>
    /// Time of the last sprite rotation. CoMove waits at least 0.5 s before rotating again so the
    /// sprite doesn't jitter.
    /// </summary>
    float m_changedFlipTime = 0f;
    /// <summary>
    /// Food picked by CoMoveTurn. CoMove clears it when the food is eaten.
    /// </summary>
    FoodUI m_targetFood = null;
    /// <summary>
    /// Point that both RunAway and RunCome write; CoMove reads it for fleeing and approaching.
    /// </summary>
    Vector2 m_runAwayPos;

    private bool m_canSell = true;
    /// <summary>
    /// Counts running CoScaleUpDown calls so that only the first one scales the sprite.
    /// </summary>
    int m_fxScaleEffect = 0;
    /// <summary>
    /// Counts CoEat displays still running, so the XP gauge stays visible until the last one ends.
    /// </summary>
    int m_xpGuageEffect = 0;

    void Start()
    {
        // Fish must already be assigned: everything below reads the spawner record found by its
        // spawner id.
        RefFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(Fish.m_refFishSpawnerId);
        SpriteAnimator.transform.localScale = new Vector3(RefFishSpawner.scale.x, RefFishSpawner.scale.y, 1f);
        // Two particular dna values get a tinted sprite; every other value keeps the default
        // color.
        if (Fish.m_dna == 17)
        {
            m_spriteRenderer.color = Color.red;
        }
        else if (Fish.m_dna == 0)
        {
            m_spriteRenderer.color = Color.cyan;
        }
        SpriteClip[] spriteClips = Singleton<GameMgr>.Instance.LoadFishSpriteClips(RefFishSpawner.spritePath, 0);
        if (spriteClips != null)
        {
            SpriteAnimator.ReLoadSpriteClips = spriteClips;
        }
        // One clip per level, named idle0, idle1 and so on. So MaxLevel equals the clip count and
        // level n plays "idle" + (n-1). Age and MaxXP depend on MaxLevel and are not meaningful
        // before this line runs.
        MaxLevel = spriteClips.Length;
        SpriteAnimator.ChangeClip("idle" + (Fish.m_level - 1));
        transform.localPosition = Fish.m_pos;
        m_boid.Init(newVelocity(), Fish.m_pos, RefFishSpawner.maxSpeedPerFrame, BoidInitParameter);
        m_adultSweetHeartButton.GetComponentInChildren<SpriteRenderer>().sprite = Singleton<GameMgr>.Instance.TankUI.GetGenderSprite(Fish.m_gender);
        StartCoroutine(CoMoveTurn());
        StartCoroutine(CoMove());

		Singleton<GameMgr>.Instance.TankUI.FishAdultAchievementMgr.AddSubject(RefFishSpawner.id);
		Singleton<GameMgr>.Instance.TankUI.FishSweetHeartAchievementMgr.AddSubject(RefFishSpawner.id);
		Singleton<GameMgr>.Instance.TankUI.FishHatchingEggAchievementMgr.AddSubject(RefFishSpawner.id);
		Singleton<GameMgr>.Instance.TankUI.FishBigSizeAchievementMgr.AddSubject(RefFishSpawner.id);
		Singleton<GameMgr>.Instance.TankUI.FishLab.AddSubject(RefFishSpawner.id);

		Singleton<GameMgr>.Instance.TankUI.FishGenerationAchievementMgr.AddSubject(RefFishSpawner.id);
		Singleton<GameMgr>.Instance.TankUI.FishGenerationAchievementMgr.RefreshGeneration(RefFishSpawner.id, Fish.m_generation);

		// A fish loaded with a full egg gauge joins the mating system at once instead of waiting
		// for its next meal.
		if (HaveSweetHeart) {
			Singleton<GameMgr>.Instance.TankUI.FishMatingSystem.AddAdultFish(this);
		}
		// Adults get the size bonus here once. CoEat applies the same factor when a fish reaches
		// MaxLevel, so a loaded adult and a freshly grown adult end up the same size.
		if (Age == 1f) {
			Singleton<GameMgr>.Instance.TankUI.FishStateGenSystem.AddAdultFish(this);
			Singleton<GameMgr>.Instance.TankUI.FishAdultGiftSystem.AddAdultFish(this);
            m_spriteRenderer.transform.localScale *= Fish.m_maxSize / RefMaxSize;
			// A female that was saved with a finished egg cycle starts over at egg day 0.
			if (Fish.m_gender == GameMgr.Gender.Female && Fish.m_eggDay == RefFishSpawner.eggCycleDay) {
				Fish.m_eggDay = 0;
			}
		}
        // Buttons and gauges are placed at multiples of half the capsule height, so they sit above
        // and below fish of any size.
        m_adultSweetHeartButton.transform.localPosition = new Vector3(0f, RefFishSpawner.capsuleScale / 2 * 5, 0f);
        m_eggButton.transform.localPosition = new Vector3(0f, RefFishSpawner.capsuleScale / 2 * 15, 0f);
        m_eggGuageBar.transform.localPosition = new Vector3(0f, -RefFishSpawner.capsuleScale / 2 * 30, 0f);
        m_adultGiftButton.transform.localPosition = new Vector3(m_adultGiftButton.transform.localPosition.x, -RefFishSpawner.capsuleScale / 2 * 5, 0f);
		Singleton<GameMgr>.Instance.TankUI.BreederXPGenSystem.CalcXP();
	}

    /// <summary>
    /// Returns a random velocity with each axis in [-m_accel, m_accel]. CoMove uses it to start a
    /// boid that has nearly stopped.
    /// </summary>
    Vector2 newVelocity()
    {
        float x = Random.Range(-m_accel, m_accel);
        float y = Random.Range(-m_accel, m_accel);
        return new Vector2(x, y);
    }

    /// <summary>
    /// Picks a cruising speed as a multiple of maxSpeedPerFrame. A sick fish gets 0.1 to 0.2 times.
    /// A healthy fish gets a 2 to 5 times burst with chance 1 in 30, and 0.2 to 2 times otherwise.
    /// </summary>
    float RandomSpeed
    {
        get
        {
            // Sick
            if (FishState == GameMgr.FishState.Sick)
            {
                return Random.Range(RefFishSpawner.maxSpeedPerFrame * 0.1f, RefFishSpawner.maxSpeedPerFrame * 0.2f);
            }
            // Move
            if (Random.Range(0, 30) < 1)
            {
                return Random.Range(RefFishSpawner.maxSpeedPerFrame * 2f, RefFishSpawner.maxSpeedPerFrame * 5f);
            }
            return Random.Range(RefFishSpawner.maxSpeedPerFrame * 0.2f, RefFishSpawner.maxSpeedPerFrame * 2f);
        }
    }

    /// <summary>
    /// Setting this asks CoMove to flee from the given point, starting on its next frame, as long
    /// as no mate or food is being chased.
    /// </summary>
    public Vector2 RunAway
    {
        set
        {
            DoRunAway = true;
            m_runAwayPos = value;
        }
    }

    bool DoRunAway
    {
        get;
        set;
    }
    /// <summary>
    /// Setting this asks CoMove to take one step toward the given point. It shares m_runAwayPos
    /// with RunAway, and RunAway is handled first when both are set.
    /// </summary>
    public Vector2 RunCome
    {
        set
        {
            DoRunCome = true;
            m_runAwayPos = value;
        }
    }

    bool DoRunCome
    {
        get;
        set;
    }

    /// <summary>
    /// Runs once per frame for the life of the fish. It first updates button visibility, then skips
    /// movement while paused, then moves by the first case that applies: mate, food, run away,
    /// come, or free flocking. Last it turns the logical position Fish.m_pos into the transform
    /// position and depth. Each branch clamps y to the water surface at the fish's x.
    /// </summary>
    IEnumerator CoMove()
    {
        bool aimToFood = false;
        bool aimToFishMate = false;
        float runawayElapsed = 0f;
        Vector2 runawayDir = Vector2.zero;
        Vector2 runawayGoal = Vector2.zero;
        float runawayLength = 0f;
        while (true)
        {
            // The egg button is shown only while a female's egg day exactly equals the cycle
            // length.
            m_eggButton.gameObject.SetActive(Fish.m_gender == GameMgr.Gender.Female && Fish.m_eggDay == RefFishSpawner.eggCycleDay);
            if (Singleton<GameMgr>.Instance.GameMenuType == GameMgr.MenuType.Void)
            {
                m_infoButton.gameObject.SetActive(true);
                // The info button grows with sprite scale and age, but never below 1. For example,
                // sprite scale x = 60 as an adult gives scale 2, so the button is (2, 1).
                float scale = Mathf.Max(1, SpriteAnimator.transform.localScale.x / 30 * Age);
                m_infoButton.transform.localScale = new Vector3(scale, scale / 2, 1f);
                m_stateScratch.gameObject.SetActive(FishState == GameMgr.FishState.Sick);
                m_adultGiftButton.gameObject.SetActive(CanAdultGift);
                m_adultSweetHeartButton.gameObject.SetActive(true);
            }
            else
            {
                m_infoButton.gameObject.SetActive(false);
                m_stateScratch.gameObject.SetActive(false);
                m_adultGiftButton.gameObject.SetActive(false);
                m_adultSweetHeartButton.gameObject.SetActive(false);
            }
            // The buttons above are still updated while paused. Only the animation and the
            // movement stop.
            if (Singleton<GameMgr>.Instance.PauseAll || Pause)
            {
                m_spriteAnimator.Pause = true;
                yield return null;
                continue;
            }
            m_spriteAnimator.Pause = false;
            if (!MoveStop)
            {
                // Mate
                if (FishMate != null)
                {
                    Vector2 goal = FishMate.transform.localPosition;
                    Vector2 dir = (goal - Fish.m_pos).normalized;
                    // Speed doubles once the fish is in its final approach (aimToFishMate).
                    float speed = m_foodFollowingSpeed * Time.deltaTime * (aimToFishMate ? 2 : 1);
                    // The stopping distance is the sum of both fishes' mouth offsets, so the two
                    // mouths meet instead of the two centers.
                    float mouthLength = MouthPos + FishMate.MouthPos;
                    Vector2 mouth = new Vector2((dir.x >= 0f) ? mouthLength : -mouthLength, 0);
                    // Moves the mouth point, not the center, toward the goal. The mouth is offset
                    // along x toward the goal, moved, then the offset is taken back off.
                    Fish.m_pos = Vector2.MoveTowards(Fish.m_pos + mouth, goal, speed) - mouth;
                    //--目先に動くものに従おうとする
                    Fish.m_pos = new Vector2(Fish.m_pos.x, Mathf.Min(Fish.m_pos.y, Singleton<GameMgr>.Instance.TankUI.WaterTopPosition(Fish.m_pos.x)));
                    m_boid.location = Fish.m_pos;
                    m_boid.velocity = dir * speed;
                    //--

                    if (!aimToFishMate)
                    {
                        // First contact within mouthLength + 10 pauses the fish for 0.5 s and then
                        // switches to the faster final approach.
                        if (mouthLength + 10f >= Vector2.Distance(Fish.m_pos, goal))
                        {
                            yield return new WaitForSeconds(0.5f);
                            aimToFishMate = true;
                        }
                    }
                    else
                    {
                        // Full contact plays the love effect for 3 s and spawns a heart item. A
                        // female's egg day is set to the full cycle, so the hatch check below
                        // holds for her. Then the mate, the XP and any pending flee or approach
                        // are all cleared.
                        if (mouthLength >= Vector2.Distance(Fish.m_pos, goal))
                        {
                            m_loveObject.gameObject.SetActive(true);
                            m_loveParticleSystem.Play();
                            m_spriteRenderer.transform.eulerAngles = GetAngle();
                            yield return new WaitForSeconds(3f);
                            m_loveParticleSystem.Stop();
                            m_loveObject.gameObject.SetActive(false);
                            if (Fish.m_gender == GameMgr.Gender.Female)
                            {
                                Fish.m_eggDay = RefFishSpawner.eggCycleDay;
                            }
                            ItemBox heart = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateSweetHeartFishItemBox(transform.localPosition, this, true);
                            heart.Speed = 0.5f;
                            if (Fish.m_gender == GameMgr.Gender.Female && Fish.m_eggDay == RefFishSpawner.eggCycleDay)
                            {
                                StartCoroutine(CoHatchEgg(FishMate));
                            }
                            aimToFishMate = false;
                            FishMate = null;
                            Fish.m_xp = 0;
                            DoRunAway = false;
                            DoRunCome = false;
                            runawayElapsed = 0;
                        }
                    }
                }
                // Food
                else if (m_targetFood != null)
                {
                    Vector2 goal = Singleton<GameMgr>.Instance.TankUI.WorldPosToCanvasRect(m_targetFood.transform.position);
                    Vector2 dir = (goal - Fish.m_pos).normalized;
                    float speed = m_foodFollowingSpeed * Time.deltaTime * (aimToFood ? 2 : 1);
                    // A young fish has a shorter reach: the mouth offset grows from 0.7 times
                    // mouthPos at Age 0 to the full value at Age 1.
                    float mouthLength = MouthPos * Mathf.Lerp(0.7f, 1f, Age);
                    Vector2 mouth = new Vector2((dir.x >= 0f) ? mouthLength : -mouthLength, 0);
                    Fish.m_pos = Vector2.MoveTowards(Fish.m_pos + mouth, goal, speed) - mouth;
                    //--目先に動くものに従おうとする
                    Fish.m_pos = new Vector2(Fish.m_pos.x, Mathf.Min(Fish.m_pos.y, Singleton<GameMgr>.Instance.TankUI.WaterTopPosition(Fish.m_pos.x)));
                    m_boid.location = Fish.m_pos;
                    m_boid.velocity = dir * speed;
                    //--

                    if (!aimToFood)
                    {
                        // Same two-phase approach as mating. Within reach + 10 the fish pauses
                        // 0.05 s and doubles its speed; within reach + 2 it eats.
                        if (mouthLength + 10f >= Vector2.Distance(Fish.m_pos, goal))
                        {
                            yield return new WaitForSeconds(0.05f);
                            aimToFood = true;
                        }
                    }
                    else
                    {
                        if (mouthLength + 2f >= Vector2.Distance(Fish.m_pos, goal))
                        {
                            aimToFood = false;
                            Eat(m_targetFood, Vector2.zero);
                            m_targetFood = null;
                            DoRunAway = false;
                            DoRunCome = false;
                            runawayElapsed = 0;
                        }
                    }
                }
                // Runaway
                else if (DoRunAway)
                {
                    // The flee is planned only on its first frame. Distance = m_runawaySpeed * 0.1
                    // * rand(2, 4) minus the current distance to the point. With the default 100
                    // that is 20 to 40 minus distance, so a fish already farther away gets length
                    // <= 0 and the flee is dropped.
                    if (runawayElapsed == 0)
                    {
                        runawayLength = m_runawaySpeed * 0.1f * Random.Range(2f, 4f) - Vector2.Distance(m_runAwayPos, Fish.m_pos);
                        runawayDir = (Fish.m_pos - m_runAwayPos).normalized;
                        runawayGoal = Fish.m_pos + runawayDir * runawayLength;
                    }
                    if (runawayLength > 0f)
                    {
                        // t rises by 2 per second and the lerp starts each time from the current
                        // position. The fish eases onto runawayGoal and the flee ends after about
                        // 0.5 s, when t reaches 1.
                        runawayElapsed += Time.deltaTime * 2f;
                        Fish.m_pos = Vector2.Lerp(Fish.m_pos, runawayGoal, runawayElapsed);
                        Fish.m_pos = new Vector2(Fish.m_pos.x, Mathf.Min(Fish.m_pos.y, Singleton<GameMgr>.Instance.TankUI.WaterTopPosition(Fish.m_pos.x)));
                        m_boid.location = Fish.m_pos;
                        m_boid.velocity = runawayDir * runawayLength;
                        if (runawayElapsed >= 1f)
                        {
                            DoRunAway = false;
                            runawayElapsed = 0;
                        }
                    }
                    else
                    {
                        DoRunAway = false;
                        runawayElapsed = 0;
                    }
                }
                // Come
                else if (DoRunCome)
                {
                    // Recomputed every time, and the flag is cleared after one frame, so each
                    // RunCome set moves the fish one step only. The target is 400 to 800 units
                    // (default speed) minus the current distance along the line to the point. Each
                    // step covers deltaTime of that, or half as much unless the fish's state is
                    // Nothing.
                    runawayLength = m_runawaySpeed * Random.Range(4f, 8f) - Vector2.Distance(m_runAwayPos, Fish.m_pos);
                    runawayDir = (m_runAwayPos - Fish.m_pos).normalized;
                    runawayGoal = Fish.m_pos + runawayDir * runawayLength;
                    Fish.m_pos = Vector2.Lerp(Fish.m_pos, runawayGoal, Time.deltaTime * (FishState == GameMgr.FishState.Nothing ? 1f : 0.5f));
                    Fish.m_pos = new Vector2(Fish.m_pos.x, Mathf.Min(Fish.m_pos.y, Singleton<GameMgr>.Instance.TankUI.WaterTopPosition(Fish.m_pos.x)));
                    m_boid.location = Fish.m_pos;
                    m_boid.velocity = runawayDir * runawayLength;
                    DoRunCome = false;
                }
                else
                {
                    // Random
                    if (Random.Range(0f, m_accelRandom) < 10f)
                    {
                        // A nearly stopped boid gets a random kick, because a new speed alone
                        // would not give it a direction.
                        if (m_boid.velocity.magnitude < 1f)
                        {
                            m_boid.velocity = newVelocity();
                        }
                        m_boid.GoalSpeed = RandomSpeed;
                    }

                    if (FishState == GameMgr.FishState.Sick)
                    {
                        // Each frame, with 30% chance, a sick fish is pushed vertically toward y =
                        // 200: downward when above it, upward when below.
                        if (Random.Range(0, 100) < 30)
                        {
                            if (m_boid.location.y - 200f > 0f) // top
                            {
                                m_boid.extraForce = new Vector2(0f, Random.Range(0f, -0.5f));
                            }
                            else //bottom
                            {
                                m_boid.extraForce = new Vector2(0f, Random.Range(0f, 0.5f));
                            }
                        }
                    }
                    else
                    {
                        m_boid.extraForce = Vector2.zero;
                    }
                    // The flock list is chosen by FlockingGroup, the fish type as an int, so fish
                    // only flock with their own type.
                    m_boid.Update(Singleton<GameMgr>.Instance.TankUI.Boids[FlockingGroup]);
                    // Speed eases toward GoalSpeed at a rate of deltaTime rather than jumping to
                    // it.
                    m_boid.Speed = Mathf.Lerp(m_boid.Speed, m_boid.GoalSpeed, Time.deltaTime);
                    Fish.m_pos = m_boid.location;
                    Fish.m_pos = new Vector2(Fish.m_pos.x, Mathf.Min(Fish.m_pos.y, Singleton<GameMgr>.Instance.TankUI.WaterTopPosition(Fish.m_pos.x)));
                }

                if (Time.time - m_changedFlipTime > 0.5f)
                {
                    m_spriteRenderer.transform.eulerAngles = GetAngle();
                }
            }
            // Animation speed follows swim speed, with a floor of 1 so a still fish keeps
            // animating.
            m_spriteAnimator.Speed = Mathf.Max(1, m_boid.velocity.magnitude);
            transform.localPosition = Singleton<GameMgr>.Instance.ConvertGridPosition(Fish.m_pos);
            // Depth comes from screen height. z = (H/2 - y) / H, so with H = 1920 a fish at y = 0
            // gets z = 0.5 and depth -0.5, and a fish at the top edge gets depth 0.
            float z = ((GameMgr.GetCanvasReferenceSize().y / 2f) - transform.localPosition.y) / GameMgr.GetCanvasReferenceSize().y;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -z);
            // While the scratch effect is active the fish is moved to depth -10, in front of
            // everything else.
            if (StateScratch.CanScratch)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -10);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Turns the boid velocity into sprite Euler angles. A fish heading right, anywhere in [-90,
    /// 90) degrees, is flipped 180 around y. Steep headings tilt by 30 degrees with sign chosen to
    /// match the flip; shallow ones stay level. Example: velocity (1, 1) is 45 degrees, giving (0,
    /// 180, -30). The call also records the time CoMove uses to limit how often the sprite turns.
    /// </summary>
    Vector3 GetAngle()
    {
        float a = Mathf.Atan2(m_boid.velocity.y, m_boid.velocity.x) * Mathf.Rad2Deg;
        float flipY = 0f;
        if (-90f <= a && a < 90f)
        {
            flipY = 180f;
        }
        m_changedFlipTime = Time.time;
        if (30f <= a && a < 90f)
        {
            a = -30f;
        }
        else if (-90f <= a && a < -30f)
        {
            a = 30f;
        }
        else if (90f <= a && a < 90f + 60f)
        {
            a = -30f;
        }
        else if (-(90f + 60f) <= a && a < -90f)
        {
            a = 30f;
        }
        else
        {
            a = 0f;
        }
        return new Vector3(0, flipY, a);
    }

    /// <summary>
    /// Every reactionTime seconds, a fish with no food target looks for one. It only looks when not
    /// paused, not carrying a full egg gauge, and in state Nothing.
    /// </summary>
    IEnumerator CoMoveTurn()
    {
        while (true)
        {
            float reactionTime = m_reactionTime;

            if (m_targetFood == null)
            {
                if (!Singleton<GameMgr>.Instance.PauseAll
                    && !Pause
                    && !HaveSweetHeart
                    && FishState == GameMgr.FishState.Nothing)
                {
                    m_targetFood = SeekFood();
                }
            }
            yield return new WaitForSeconds(reactionTime);
        }
    }

    FoodUI SeekFood()
    {
        return Singleton<GameMgr>.Instance.TankUI.FoodEchoSystem.Ggym(transform.localPosition);
    }

    public BigInteger GenXP
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// XP a spawner type yields: the lab's total XP for that subject times the base score.
    /// </summary>
    public static BigInteger GenXP2(RefFishSpawner refFishSpawner)
    {
        return Singleton<GameMgr>.Instance.TankUI.FishLab.GetSubjectTotalXP(refFishSpawner.id)
            * refFishSpawner.baseScore;
    }

    /// <summary>
    /// Briefly enlarges the sprite 1.4 times for 0.1 s. When calls overlap, only the first one
    /// scales and restores, so the scale neither compounds nor gets stuck.
    /// </summary>
    IEnumerator CoScaleUpDown()
    {
        m_fxScaleEffect++;
        if (m_fxScaleEffect == 1)
        {
            Vector3 back = m_spriteRenderer.transform.localScale;
            m_spriteRenderer.transform.localScale = m_spriteRenderer.transform.localScale * 1.4f;
            yield return new WaitForSeconds(0.1f);
            m_spriteRenderer.transform.localScale = back;
        }
        m_fxScaleEffect--;
    }


    /// <summary>
    /// Applies a meal. Below MaxLevel, nutrition goes to XP and may level the fish up. At MaxLevel,
    /// if the egg gauge isn't already full, nutrition fills the egg gauge instead. A full adult
    /// gets nothing from food.
    /// </summary>
    IEnumerator CoEat(FoodUI food)
    {
        if (Fish.m_level < MaxLevel)
        {
            m_xpGuageEffect++;
            bool levelup = false;
            Fish.m_xp += food.NutritiousValue;
            // On level-up XP resets to 0, so any excess over MaxXP is dropped. Example: MaxXP 21,
            // xp 19, food 5 gives level + 1 and xp 0.
            if (Fish.m_xp >= MaxXP)
            {
                levelup = true;
                Fish.m_level = Mathf.Min(Fish.m_level + 1, MaxLevel);
                // Reaching the last level applies the same adult size factor that Start applies to
                // loaded adults.
                if (Fish.m_level == MaxLevel)
                {
                    m_spriteRenderer.transform.localScale *= Fish.m_maxSize / RefMaxSize;
                }
                Fish.m_xp = 0;
            }
            if (levelup)
            {
                string clipName = "idle" + (Fish.m_level - 1);
                string lastClipName = "idle" + (m_spriteAnimator.Animations.Count - 1);
                // The growth effect only plays if a clip for the new level exists.
                if (m_spriteAnimator.Animations.ContainsKey(clipName))
                {
                    StartCoroutine(CoGrowth(clipName));
                }
            }
            else
            {
                // The gauge sits below the fish, at a distance that lerps from 2.45 to the capsule
                // scale as the fish ages.
                m_xpGuageBar.transform.localPosition = new Vector3(0f, -Mathf.Lerp(2.45f, RefFishSpawner.capsuleScale, Age) / 2 * 30, 0f);
                m_xpGuageBar.gameObject.SetActive(true);
                m_xpGuageBar.MaxValue = MaxXP;
                m_xpGuageBar.Value = Fish.m_xp;
                m_xpGuageBar.Lable = string.Format(
                                        "{0}/{1}",
                                        BigInteger.WithNumericUnit(Fish.m_xp),
                                        BigInteger.WithNumericUnit(MaxXP));
                StartCoroutine(CoScaleUpDown());
                yield return new WaitForSeconds(1.5f);
                transform.localScale = Vector3.one;
            }

            // The gauge hides only once no other meal display is still running.
            m_xpGuageEffect--;
            m_xpGuageBar.gameObject.SetActive(m_xpGuageEffect > 0);
        }
        else if (!HaveSweetHeart)
        {
            Fish.m_xp += food.NutritiousValue;
            m_eggGuageBar.gameObject.SetActive(true);
            m_eggGuageBar.MaxValue = MaxEggDay;
            m_eggGuageBar.Value = Fish.m_xp;
            m_eggGuageBar.Lable = string.Format(
                                    "{0}/{1}",
                                    BigInteger.WithNumericUnit(Fish.m_xp),
                                    BigInteger.WithNumericUnit(MaxEggDay));
            // XP was just added, so this catches the meal that fills the egg gauge and registers
            // the fish for mating once.
            if (HaveSweetHeart)
            {
                Singleton<GameMgr>.Instance.TankUI.FishMatingSystem.AddAdultFish(this);
            }
            StartCoroutine(CoScaleUpDown());
            yield return new WaitForSeconds(1.5f);
            m_eggGuageBar.gameObject.SetActive(false);
        }
    }

    void Eat(FoodUI food, Vector2 mouthPos)
    {
        Singleton<GameMgr>.Instance.TankUI.FoodEchoSystem.Eat(food);
        // The eaten food is flicked upward and toward the fish's swim direction.
        food.GoalPos = new Vector2(m_boid.velocity.normalized.x, 1f);
        food.Force = 20f;
        StartCoroutine(CoEat(food));
        Singleton<GameMgr>.Instance.TankUI.SoundFX.clip = m_audioClips[(int)SoundFXType.Eat];
        Singleton<GameMgr>.Instance.TankUI.SoundFX.Play();

        // Reward is BaseScore squared, doubled for big food. BaseScore 3 gives 9, or 18 for big
        // food.
        int addXP = BaseScore * BaseScore;
        if (food.IsBig)
        {
            addXP *= 2;
        }
        ItemBox heart = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateHeartItemBox(transform.localPosition, addXP, true);
        Singleton<GameMgr>.Instance.TankUI.FxFishEatBubbles(gameObject, mouthPos);
    }

    /// <summary>
    /// Plays the level-up effect. It pauses the fish, grows a backing effect over about 1 s,
    /// dissolves the sprite to 0.3 at 0.3 per second, swaps to the new level's clip, and dissolves
    /// back. It then hands the effect to CoDropGrowthEffect, which unpauses the fish.
    /// </summary>
    IEnumerator CoGrowth(string clipName)
    {
        Pause = true;
        GameObject effectBackImage = Singleton<GameMgr>.Instance.TankUI.CreateGrowthEffect();
        effectBackImage.transform.SetParent(transform);
        effectBackImage.transform.localPosition = Vector3.zero;
        Vector3 effectBackImageScale = m_spriteRenderer.transform.localScale * Mathf.Lerp(2.45f, RefFishSpawner.capsuleScale, Age);
        // Ratio of the target size to the prefab size, used to scale particle sizes to match this
        // fish.
        float scale = effectBackImageScale.x / effectBackImage.transform.localScale.x;
        effectBackImage.transform.localScale = Vector3.zero;

        // Shared counter of running growth effects. It sets sorting orders so each effect draws
        // just behind its own fish and above earlier effects. CoDropGrowthEffect decrements it.
        Singleton<GameMgr>.Instance.TankUI.DoingFishGrowthEffect++;

        // -- cheat bubble --
        ParticleSystem[] particleSystems = effectBackImage.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particleSystems)
        {
            ps.startSize *= scale;
        }
        // -- cheat fish OnRenderer --
        SpriteRenderer[] spriteRenderers = effectBackImage.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in spriteRenderers)
        {
            sr.sortingOrder = Singleton<GameMgr>.Instance.TankUI.DoingFishGrowthEffect;
        }
        m_spriteRenderer.sortingOrder = Singleton<GameMgr>.Instance.TankUI.DoingFishGrowthEffect+1;
        // --
        float elapsedTime = 0f;
        while (elapsedTime < 1f)
        {
            // The lerp runs from the current scale with a rising t, so growth eases in and reaches
            // full size after about 1 s.
            effectBackImage.transform.localScale = Vector3.Lerp(effectBackImage.transform.localScale, effectBackImageScale, elapsedTime);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        _2dxFX_DestroyedFX fishFX = m_spriteRenderer.gameObject.AddComponent<_2dxFX_DestroyedFX>();
        float fxSpeed = 0.3f;
        fishFX.Destroyed = 0f;
        while (fishFX.Destroyed < 0.3f)
        {
            fishFX.Destroyed += Time.deltaTime * fxSpeed;
            yield return null;
        }
        m_spriteAnimator.ChangeClip(clipName);
        while (fishFX.Destroyed > 0f)
        {
            fishFX.Destroyed -= Time.deltaTime * fxSpeed;
            if (fishFX.Destroyed < 0f)
            {
                fishFX.Destroyed = 0f;
            }
            yield return null;
        }
        StartCoroutine(CoDropGrowthEffect(effectBackImage));
        Destroy(fishFX);

        // A fish that has just reached MaxLevel is reported to the tank as a new adult.
        if (Age == 1f)
        {
            Singleton<GameMgr>.Instance.TankUI.OnGrowthToAdultFish(this);
        }
    }

    /// <summary>
    /// Same backing-effect setup as CoGrowth. After the grow-in and a 1 s hold it spawns an egg
    /// item carrying both parents and resets the female's egg day to 0. The fish stays paused until
    /// CoDropGrowthEffect ends.
    /// </summary>
    IEnumerator CoHatchEgg(FishUI father)
    {
        Pause = true;
        GameObject effectBackImage = Singleton<GameMgr>.Instance.TankUI.CreateGrowthEffect();
        effectBackImage.transform.SetParent(transform);
        effectBackImage.transform.localPosition = Vector3.zero;
        Vector3 effectBackImageScale = m_spriteRenderer.transform.localScale * Mathf.Lerp(2.45f, RefFishSpawner.capsuleScale, Age);
        float scale = effectBackImageScale.x / effectBackImage.transform.localScale.x;
        effectBackImage.transform.localScale = Vector3.zero;

        Singleton<GameMgr>.Instance.TankUI.DoingFishGrowthEffect++;

        // cheat bubble --
        ParticleSystem[] particleSystems = effectBackImage.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particleSystems)
        {
            ps.startSize *= scale;
        }
        // -- cheat fish OnRenderer --
        SpriteRenderer[] spriteRenderers = effectBackImage.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in spriteRenderers)
        {
            sr.sortingOrder = Singleton<GameMgr>.Instance.TankUI.DoingFishGrowthEffect;
        }
        m_spriteRenderer.sortingOrder = Singleton<GameMgr>.Instance.TankUI.DoingFishGrowthEffect + 1;
        // --

        float elapsedTime = 0f;
        while (elapsedTime < 1f)
        {
            effectBackImage.transform.localScale = Vector3.Lerp(effectBackImage.transform.localScale, effectBackImageScale, elapsedTime);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        float fxSpeed = 0.5f;

        yield return new WaitForSeconds(1f);

        StartCoroutine(CoDropGrowthEffect(effectBackImage));
        ItemBox egg = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateEggFishItemBox(transform.localPosition, father, this, false);
        egg.Speed = 0.5f;
        Fish.m_eggDay = 0;
    }
    /// <summary>
    /// Shrinks the effect and its particles to zero, then destroys it, releases its sorting slot
    /// and unpauses the fish. An adult steps every 0.1 s and adds an extra 0.1 to elapsed each
    /// step.
    /// </summary>
    IEnumerator CoDropGrowthEffect(GameObject effectBackImage)
    {
        ParticleSystem[] particleSystems = effectBackImage.GetComponentsInChildren<ParticleSystem>();
        float elapsedTime = 0f;
        while (elapsedTime < 1f)
        {
            effectBackImage.transform.localScale = Vector3.Lerp(effectBackImage.transform.localScale, Vector3.zero, elapsedTime);
            foreach (ParticleSystem ps in particleSystems)
            {
                ps.startSize = Mathf.Lerp(ps.startSize, 0f, elapsedTime);
            }
            elapsedTime += Time.deltaTime;
            if (Age == 1f)
            {
                yield return new WaitForSeconds(0.1f);
                elapsedTime += 0.1f;
            }
            else
            {
                yield return null;
            }
        }
        Destroy(effectBackImage);
        Singleton<GameMgr>.Instance.TankUI.DoingFishGrowthEffect--;
        m_spriteRenderer.sortingOrder = 0;
        Pause = false;
    }
    public void OnClickAdultGift() {
        // Ignores clicks while the gift isn't available, even if the button is still showing.
        if (!CanAdultGift) {
            return;
        }
        Singleton<GameMgr>.Instance.TankUI.OnAdultGift(this);
    }

    public void OnClickShowInfo()
    {
        Singleton<GameMgr>.Instance.TankUI.OnShowFishInfo(this);
    }

    public Boid Boid
    {
        get
        {
            return m_boid;
        }
    }

    public GameMgr.FishType FishType
    {
        get
        {
            return RefFishSpawner.fishType;
        }
    }

    public int FlockingGroup
    {
        get
        {
            return (int)FishType;
        }
    }

    public Fish Fish
    {
        get { return m_fish; }
        set { m_fish = value; }
    }

    public float MouthPos
    {
        get
        {
            return RefFishSpawner.mouthPos;
        }
    }
    public BoidInitParameter BoidInitParameter
    {
        get
        {
            return RefFishSpawner.flocking;
        }
    }

    public SpriteAnimator SpriteAnimator
    {
        get { return m_spriteAnimator; }
    }

    public bool Pause
    {
        get;
        set;
    }
    bool MoveStop
    {
        get;
        set;
    }
    public GameMgr.FishState FishState
    {
        get;
        set;
    }

    /// <summary>
    /// True for an adult whose XP has reached MaxEggDay. While true, CoMoveTurn stops seeking food
    /// and CoEat ignores meals.
    /// </summary>
    public bool HaveSweetHeart
    {
        get { return ((Age == 1f) && (Fish.m_xp >= MaxEggDay)); }
    }

    /// <summary>
    /// True for a non-male adult whose egg day has reached the cycle length.
    /// </summary>
    public bool HatchingEgg
    {
        get
        {
            if (Age < 1)
            {
                return false;
            }
            if (Fish.m_gender == GameMgr.Gender.Male)
            {
                return false;
            }
            return Fish.m_eggDay >= RefFishSpawner.eggCycleDay;
        }
    }
    /// <summary>
    /// Level-based growth fraction: (level - 1) / MaxLevel below the last level, and exactly 1 at
    /// it. With MaxLevel 4, levels 1, 2, 3, 4 give 0, 0.25, 0.5, 1. Several checks compare Age == 1
    /// exactly to mean adult.
    /// </summary>
    public float Age
    {
        get
        {
            if (Fish.m_level != MaxLevel)
            {
                return (float)(Fish.m_level - 1) / (float)MaxLevel;
            }
            return 1f;
        }
    }
    public bool CanAdultGift
    {
        get;
        set;
    }

    /// <summary>
    /// XP needed for the next level: level * (BaseScore² + 3). BaseScore 2 at level 3 gives 3 * 7 =
    /// 21.
    /// </summary>
    public int MaxXP
    {
        get
        {
            return Fish.m_level * ((BaseScore * BaseScore) + 3);
        }
    }

    /// <summary>
    /// Egg-gauge target for adults. Example: MaxXP 21 with a 3-day cycle gives 63.
    /// </summary>
    public int MaxEggDay
    {
        get
        {
            return MaxXP * RefFishSpawner.eggCycleDay;
        }
    }

    public _2dxFX_Scratch StateScratch
    {
        get
        {
            return m_stateScratch;
        }
    }

    public float RefMaxSize
    {
        get
        {
            return RefFishSpawner.size[1];
        }
    }
    public float MinSize
    {
        get
        {
            return RefFishSpawner.size[0];
        }
    }
    public int MaxLevel
    {
        get;
        set;
    }
    /// <summary>
    /// Static form of the clip-count rule for callers with only a spawner record. It returns 1 when
    /// no clips load.
    /// </summary>
    public static int MaxLevel2(RefFishSpawner refFishSpawner)
    {
        SpriteClip[] spriteClips = Singleton<GameMgr>.Instance.LoadFishSpriteClips(refFishSpawner.spritePath, 0);
        if (spriteClips != null)
        {
            return spriteClips.Length;
        }
        return 1;
    }

    /// <summary>
    /// Display size lerps from the spawner's minimum to this fish's own maximum by Age.
    /// </summary>
    public float Size
    {
        get
        {
            return Mathf.Lerp(MinSize, Fish.m_maxSize, Age);
        }
    }
    int BaseScore
    {
        get
        {
            return RefFishSpawner.baseScore;
        }
    }
    public RefFishSpawner RefFishSpawner
    {
        get;
        set;
    }

    public FishUI FishMate
    {
        get;
        set;
    }

    /// <summary>
    /// Sell price grows with the square of both base score and generation. BaseScore 2 at
    /// generation 3 gives 4 * 10 * 9 = 360.
    /// </summary>
    public int CoinToSell
    {
        get
        {
            return BaseScore * BaseScore * 10 * Fish.m_generation * Fish.m_generation;
        }
    }

    /// <summary>
    /// Plays a burning effect whose Colors value goes from 4 to 0.5 over 1 s. It then shows the
    /// healing effect, spawns a food item box with 5, and removes the effect component.
    /// </summary>
    IEnumerator CoCleanFishSick()
    {
        // -- Burning --
        _2dxFX_BurningFX burningFx = m_spriteRenderer.gameObject.AddComponent<_2dxFX_BurningFX>();
        float elapsed = 0f;
        while (elapsed < 1f)
        {
            elapsed += Time.deltaTime;
            burningFx.Colors = Mathf.Lerp(4f, 0.5f, elapsed);
            yield return null;
        }

        Singleton<GameMgr>.Instance.TankUI.FxFishHealing(gameObject);
        Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateFoodItemBox(transform.localPosition, 5, false);
        Destroy(burningFx);
    }

    public void StartHealingFishSickFx()
    {
        // Setting the state to Nothing lets CoMove hide the scratch overlay and CoMoveTurn seek
        // food again.
        FishState = GameMgr.FishState.Nothing;
        StateScratch.Clear();
        StartCoroutine(CoCleanFishSick());
    }
}
