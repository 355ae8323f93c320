/*
 * Drives one crab sprite in the tank. On Start it loads its spawner settings and sprite clips,
 * then runs two endless coroutines that share the MoveStop flag. CoMove wanders the crab every
 * frame, bounces it inside a strip near the bottom of the canvas and writes the position back into
 * the serializable Crab data. CoGen periodically halts that movement while it drops a burst of
 * random item boxes at the crab's position. Crab must be assigned before Start runs, because its
 * spawner id selects the settings used everywhere else.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SYVIRIO;

/// <summary>
/// Saved state of one crab; m_pos is both the start position read in Start and the live position
/// that CoMove updates every frame.
/// </summary>
[System.Serializable]
public class Crab
{
    public SYVIRIO.SerializableVector2 m_pos;
    public int m_refSpawnerId;
}

public class CrabUI : MonoBehaviour
{
    [SerializeField]
    private Crab m_crab;

    [SerializeField]
    private SpriteRenderer m_spriteRenderer;

    [SerializeField]
    private SYVIRIO.SpriteAnimator m_spriteAnimator;

    [SerializeField]
    private AudioClip[] m_audioClips;

    private enum SoundFXType
    {
        Eat
    }

    private ItemBox m_targetFood;

    [SerializeField]
    private float m_genTime = 30f;

    [SerializeField]
    private float m_accel = 10f;

    [SerializeField]
    private float m_accelRandom = 500f;

    private void Start()
    {
        // Crab must already be set here, as its m_refSpawnerId picks the spawner entry whose
        // sprite path and maxSpeedPerFrame the rest of the class relies on.
        RefCrabSpawner = SYVIRIO.Singleton<GameMgr>.Instance.RefCrabSpawners.Get(Crab.m_refSpawnerId);
        SpriteClip[] crabSpriteClips = SYVIRIO.Singleton<GameMgr>.Instance.LoadCrabSpriteClips(RefCrabSpawner.spritePath);
        // The clips are replaced before ChangeClip so that the "idle" lookup finds this crab's own
        // animation.
        SpriteAnimator.ReLoadSpriteClips = crabSpriteClips;
        SpriteAnimator.ChangeClip("idle");

        // set pos
        transform.localPosition = Crab.m_pos;
        

        StartCoroutine(CoGen());
        StartCoroutine(CoMove());
    }

    private Vector2 newVelocity()
    {
        var x = Random.Range(-m_accel, m_accel);
        var y = Random.Range(-m_accel, m_accel);
        return new Vector2(x, y);
    }

    private float RandomSpeed
    {
        get
        {
            // Goal speed lies between 0.2 and 2 times the spawner's maxSpeedPerFrame; a maximum of
            // 1 gives a value from 0.2 to 2.
            return Random.Range(RefCrabSpawner.maxSpeedPerFrame * 0.2f, RefCrabSpawner.maxSpeedPerFrame * 2f);
        }
    }

    private IEnumerator CoGen()
    {
        while(true)
        {
            // Global pause is checked only here, before the long wait; pausing during the wait or
            // during a burst does not hold it back.
            if(SYVIRIO.Singleton<GameMgr>.Instance.PauseAll)
            {
                yield return null;
                continue;
            }

            yield return new WaitForSeconds(m_genTime);

            // Freezes CoMove's position updates for the whole burst plus the trailing one-second
            // wait; bounds clamping and animation keep running.
            MoveStop = true;

            // Integer Random.Range excludes its maximum, so a burst has 5 to 14 boxes, 0.2 s
            // apart, each one of four kinds picked from 0 to 3.
            var count = Random.Range(5, 15);
            for (int i = 0; i < count; i++)
            {
                ItemBox itemBox = null;
                switch (Random.Range(0, 4))
                {
                    case 0:
                        itemBox = SYVIRIO.Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateGoldItemBox(new Vector2(transform.localPosition.x, transform.localPosition.y), Random.Range(50, 100), false);
                        break;

                    case 1:
                        itemBox = SYVIRIO.Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateFoodItemBox(new Vector2(transform.localPosition.x, transform.localPosition.y), 5, false);
                        break;

                    case 2:
                        itemBox = SYVIRIO.Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateBreederFameItemBox(new Vector2(transform.localPosition.x, transform.localPosition.y), Random.Range(10, 30), false);
                        break;

                    case 3:
                        itemBox = SYVIRIO.Singleton<GameMgr>.Instance.TankUI.ItemBoxSpawner.CreateHeartItemBox(new Vector2(transform.localPosition.x, transform.localPosition.y), Random.Range(100, 1000), false);
                        break;
                }

                itemBox.CanRandomPos = true;
                itemBox.Speed = 1f;

                SpriteAnimator.ChangeClip("gen", 1f, "idle");

                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(1f);

            MoveStop = false;
        }
    }

    private IEnumerator CoMove()
    {
        Vector2 velocity = Vector2.zero;
        float speed = 1f;
        float goalSpeed = 1f;

        float changedFlipTime = 0f;

        while (true)
        {
            if(SYVIRIO.Singleton<GameMgr>.Instance.PauseAll || Pause)
            {
                m_spriteAnimator.Pause = true;
                yield return null;
                continue;
            }

            m_spriteAnimator.Pause = false;

            if (!MoveStop)
            {
                // With the default m_accelRandom of 500 this is a 10 in 500 (2%) chance per frame
                // to pick a new direction and goal speed.
                if (Random.Range(0f, m_accelRandom) < 10f)
                {
                    velocity = newVelocity();
                    goalSpeed = RandomSpeed;
                }

                // Speed eases toward the goal by a deltaTime fraction each frame; the position
                // step itself is not scaled by time, so each frame moves velocity times speed.
                speed = Mathf.Lerp(speed, goalSpeed, Time.deltaTime);
                Crab.m_pos += velocity * speed;


                // Facing is refreshed at most every half second, which keeps small direction
                // changes from flipping the sprite rapidly.
                if (Time.time - changedFlipTime > 0.5f)
                {
                    m_spriteRenderer.transform.eulerAngles = GetAngle(velocity);
                    changedFlipTime = Time.time;
                }
            }

            // Movement is held in a band spanning the canvas width, with y from 50 to 200 above
            // the bottom edge; at a height of 1000, bottom is -450 and top is -300. Crossing an
            // edge clamps the position and reverses that velocity component.
            var left = GameMgr.GetCanvasReferenceSize().x / -2f;
            var right = GameMgr.GetCanvasReferenceSize().x / 2f;
            var top = GameMgr.GetCanvasReferenceSize().y / -2f + 200f;
            var bottom = GameMgr.GetCanvasReferenceSize().y / -2f + 50f;

            if (Crab.m_pos.x < left)
            {
                velocity.x *= -1;
                Crab.m_pos.x = left;
            }

            if (Crab.m_pos.y > top)
            {
                velocity.y *= -1;
                Crab.m_pos.y = top;
            }

            if (Crab.m_pos.x > right)
            {
                velocity.x *= -1;
                Crab.m_pos.x = right;
            }

            if (Crab.m_pos.y < bottom)
            {
                velocity.y *= -1;
                Crab.m_pos.y = bottom;
            }

            // Animation plays faster as velocity grows but never slower than normal speed.
            m_spriteAnimator.Speed = Mathf.Max(1f, velocity.magnitude);

            transform.localPosition = Crab.m_pos;

            // Set z order
            {
                // Maps y from the canvas top (0) to its bottom (1); at a height of 1000 and y of
                // -450, z is 0.95, so the crab's z becomes -0.95, and lower crabs get more
                // negative z.
                var z = (GameMgr.GetCanvasReferenceSize().y / 2f - transform.localPosition.y) / GameMgr.GetCanvasReferenceSize().y;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -z);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Only the returned y rotation is used: 180 when the velocity angle lies in [-90, 90), meaning
    /// a rightward or straight-down heading, and 0 otherwise, which mirrors the sprite.
    /// </summary>
    private Vector3 GetAngle(Vector2 velocity)
    {
        float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
        
        float yAngle = 0f;

        if (-90f <= angle && angle < 90f)
        {
            yAngle = 180f;
        }

        if (30f <= angle && angle < 90f)
        {
            angle = -30f;
        }
        else if (-90f <= angle && angle < -30f)
        {
            angle = 30f;
        }
        else if (90f <= angle && angle < 150f)
        {
            angle = -30f;
        }
        else if (-150f <= angle && angle < -90f)
        {
            angle = 30f;
        }
        else
        {
            angle = 0f;
        }

        
        return new Vector3(0f, yAngle, 0f);
    }

    public Crab Crab
    {
        get
        {
            return m_crab;
        }

        set
        {
            m_crab = value;
        }
    }

    public SpriteAnimator SpriteAnimator
    {
        get
        {
            return m_spriteAnimator;
        }
    }

    /// <summary>
    /// Pause stops both movement and animation in CoMove, while MoveStop below only freezes the
    /// position.
    /// </summary>
    public bool Pause { get; set; }

    private bool MoveStop { get; set; }

    public RefCrabSpawner RefCrabSpawner { get; set; }
}
