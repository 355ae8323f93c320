/*
 * When touched, the egg stops moving, plays its animator for two seconds, stops its particles and
 * then gives its reward. The reward coroutine runs on TankUI and spawns 5 to 14 random gold,
 * breeder-fame or heart boxes, scaled by the spawner's baseScore. It then dissolves the egg and
 * destroys it. If the tank has room, the egg also hatches one fish whose generation, size and DNA
 * come from the parent properties. RefFishSpawner must be set before touch, since both paths read
 * it.
 */
using UnityEngine;
using System.Collections;
using SYVIRIO;

public class EggFishItemBox : ItemBox
{
    [SerializeField]
    _2dxFX_DesintegrationFX m_fx;
    [SerializeField]
    ParticleSystem m_fxParticleSystem;
    [SerializeField]
    SYVIRIO.MovingText m_movingText;
    [SerializeField]
    Animator m_animator;

    public RefFishSpawner RefFishSpawner
    {
        get;
        set;
    }

    public int Generation
    {
        get;
        set;
    }

    public byte FatherFishDNA
    {
        get;
        set;
    }

    public float FatherFishSize
    {
        get;
        set;
    }

    public byte MotherFishDNA
    {
        get;
        set;
    }

    public float MotherFishSize
    {
        get;
        set;
    }
    
    protected override void OnTouched()
    {
        StartCoroutine(CoDestroy());
    }

    IEnumerator CoDestroy()
    {
        MoveStop = true;

        m_animator.enabled = true;
        yield return new WaitForSeconds(2);
        m_fxParticleSystem.enableEmission = false;
        GiveReward();
    }

    public override Vector2 GetTarget()
    {
        return Vector2.zero;
    }

    IEnumerator CoSpawnReward()
    {
        // The integer overload excludes its upper bound, so this is 5 to 14 boxes; the switch
        // below picks among cases 0, 1 and 2.
        var boxCount = Random.Range(5, 15);
        for(int i=0;i<boxCount;i++)
        {
            ItemBox itemBox = null;
            switch (Random.Range(0, 3))
            {
                case 0:
                    // Gold scales with baseScore squared; a baseScore of 2 draws from 20 toward
                    // 200.
                    itemBox = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateGoldItemBox(transform.localPosition, Random.Range(RefFishSpawner.baseScore * RefFishSpawner.baseScore * 5, RefFishSpawner.baseScore * RefFishSpawner.baseScore * 50), false);
                    break;
                case 1:
                    itemBox = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateBreederFameItemBox(transform.localPosition, Random.Range(RefFishSpawner.baseScore * 5, RefFishSpawner.baseScore * 50), false);
                    break;
                case 2:
                    itemBox = Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateHeartItemBox(transform.localPosition, Random.Range(RefFishSpawner.baseScore * RefFishSpawner.baseScore * 10, RefFishSpawner.baseScore * RefFishSpawner.baseScore * 50), false);
                    break;
            }
            itemBox.CanRandomPos = true;
            itemBox.Speed = 1.0f;
            yield return new WaitForSeconds(0.1f);
        }
        // The effect rises by 0.5 per second, so from 0 it dissolves in about two seconds; the
        // clamp makes the loop end exactly at 1.
        while(m_fx.Desintegration < 1)
        {
            m_fx.Desintegration +=Time.deltaTime * 0.5f;
            if(m_fx.Desintegration > 1)
            {
                m_fx.Desintegration = 1;
            }
            yield return null;
        }
        Destroy(gameObject, 2.0f);
    }

    public override void GiveReward()
    {
        // The coroutine is hosted by TankUI rather than this box, so its lifetime is tied to
        // TankUI; the box's own Destroy call comes at the end of that coroutine.
        Singleton<GameMgr>.Instance.TankUI.StartCoroutine(CoSpawnReward());

        // Rewards always spawn, but a fish hatches only while the tank is below FishLimit, and
        // only then is hatching-egg achievement XP added for this spawner.
        if (Singleton<GameMgr>.Instance.TankUI.Fishes.Count < Singleton<GameMgr>.Instance.TankUI.FishLimit)
        {
            m_movingText.Value = Singleton<GameMgr>.Instance.MultiLang.GetString(117);
            var fishUI = AssignDNA();
            Singleton<GameMgr>.Instance.TankUI.FxFishBubbles(fishUI.gameObject);
            Singleton<GameMgr>.Instance.TankUI.FishHatchingEggAchievementMgr.IncSubjectXP(RefFishSpawner.id);
        }
    }

    FishUI AssignDNA()
    {
        var fishUI = Singleton<GameMgr>.Instance.TankUI.CreateFish(transform.localPosition, RefFishSpawner);
        fishUI.Fish.m_pos = transform.localPosition;
        // A child is one generation past its parent, kept within 1 to 2000000000.
        fishUI.Fish.m_generation = Mathf.Clamp(Generation + 1, 1, 2000000000);
        // Size is a random point between the parents, then blended with a generation-based target
        // between the min and max fractions of size[1]. genRatio is generation / 255, so
        // generation 51 gives 0.2. From 255 up, Mathf.Lerp clamps the ratio, capping the target at
        // maxMxSize.
        var tempMaxSize = Mathf.Lerp(FatherFishSize, MotherFishSize, Random.Range(0.0f, 1.0f));
        var minMxSize = RefFishSpawner.size[1]*GameMgr.FISH_SIZE_RANDOM_MIN;
        var maxMxSize = RefFishSpawner.size[1]*GameMgr.FISH_SIZE_RANDOM_MAX;
        var genRatio = fishUI.Fish.m_generation / 255.0f;
        fishUI.Fish.m_maxSize = Mathf.Lerp(tempMaxSize,Mathf.Lerp(minMxSize,maxMxSize,genRatio),Random.Range(0.0f,1.0f));

        // Two 17 parents or two 0 parents pass their value on. A 17 and 16 pair gives 17 half the
        // time, and a 0 and 16 pair gives 0 half the time. Two 16 parents give 0, 17 or no change,
        // one third each. Any other pair, and any branch that doesn't assign, keeps the DNA set by
        // CreateFish.
        if (FatherFishDNA == 17 && MotherFishDNA == 17)
        {
            fishUI.Fish.m_dna = FatherFishDNA;
        }
        else if (FatherFishDNA == 0 && MotherFishDNA == 0)
        {
            fishUI.Fish.m_dna = FatherFishDNA;
        }
        else if ((FatherFishDNA == 17 && MotherFishDNA == 16) || (FatherFishDNA == 16 && MotherFishDNA == 17))
        {
            if (Random.Range(0, 2) == 0)
                fishUI.Fish.m_dna = 17;
        }
        else if ((FatherFishDNA == 16 && MotherFishDNA == 0) || (FatherFishDNA == 0 && MotherFishDNA == 16))
        {
            if (Random.Range(0, 2) == 0)
                fishUI.Fish.m_dna = 0;
        }
        else if (FatherFishDNA == 16 && MotherFishDNA == 16)
        {
            int randomValue = Random.Range(0, 3);
            if (randomValue == 0)
                fishUI.Fish.m_dna = 0;
            else if (randomValue == 1)
                fishUI.Fish.m_dna = 17;
        }
        return fishUI;
    }
}
