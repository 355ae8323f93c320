/*
 * Drives one snail in the tank: it wanders randomly along a strip near the bottom of the canvas
 * and, once food is picked, crawls to it and eats it. Start resolves the spawner data, loads the
 * animation clips and restores the saved position, then starts two coroutines that share
 * m_targetFood. CoMoveTurn chooses a target every m_reactionTime seconds, while CoMove moves the
 * snail each frame, follows or clears that target, keeps it inside the strip and writes the
 * position back to Snail.
 */
using SYVIRIO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnailUI : MonoBehaviour
{
    [SerializeField]
    private Snail m_snail;
    public Snail Snail { get { return m_snail; } set { m_snail = value; } }

    [SerializeField]
    private SpriteRenderer m_spriteRenderer;

    [SerializeField]
    private SpriteAnimator m_spriteAnimator;
    public SpriteAnimator SpriteAnimator { get { return m_spriteAnimator; } }

    [SerializeField]
    private AudioClip[] m_audioClips;

    /// <summary>
    /// This is shared between the coroutines: CoMoveTurn sets it, and CoMove clears it after eating
    /// or once the box is touched.
    /// </summary>
    private ItemBox m_targetFood;

    [SerializeField]
    private float m_foodFollowingSpeed = 2;
    [SerializeField]
    private float m_accel = 10;
    /// <summary>
    /// Wandering picks a new heading when Random.Range(0, m_accelRandom) is below 10, which with
    /// 500 is about a 2% chance per frame.
    /// </summary>
    [SerializeField]
    private float m_accelRandom = 500;
    [SerializeField]
    private float m_reactionTime = 5;
    
    private enum SoundFXType
    {
        Eat
    }

    private void Start()
    {
        RefSnailSpawner = GameMgr.Instance.RefSnailSpawners.Get(Snail.m_refSpawnerId);
        var clips = GameMgr.Instance.LoadSnailSpriteClips(RefSnailSpawner.spritePath);
        SpriteAnimator.ReLoadSpriteClips = clips;
        SpriteAnimator.ChangeClip("idle");
        transform.localPosition = Snail.m_pos;
        StartCoroutine(CoMoveTurn());
        StartCoroutine(CoMove());
    }
    Vector2 newVelocity()
    {
        // Each component is uniform in [-m_accel, m_accel]. The result is the per-frame step,
        // which is later multiplied by speed.
        float randomX = Random.Range(-m_accel, m_accel);
        float randomY = Random.Range(-m_accel, m_accel);
        return new Vector2(randomX, randomY);
    }
    float RandomSpeed
    {
        get
        {
            // This returns a value between 0.2 and 2 times the spawner's maxSpeedPerFrame.
            return Random.Range(RefSnailSpawner.maxSpeedPerFrame * 0.2f, RefSnailSpawner.maxSpeedPerFrame * 2);
        }
    }
    private IEnumerator CoMove()
    {
        Vector2 velocity = Vector2.zero;
        float speed = 1;
        float goalSpeed = 1;
        float changedFlipTime = 0;
        while (true)
        {
            // While paused, the animation freezes and nothing moves, not even the bounds clamp.
            if (GameMgr.Instance.PauseAll || Pause)
            {
                m_spriteAnimator.Pause = true;
                yield return null;
                continue;
            }
            m_spriteAnimator.Pause = false;

            if (!MoveStop)
            {
                if (m_targetFood != null)
                {
                    if (m_targetFood.Touched)
                    {
                        // The box was already touched, so continue reruns the loop at once without
                        // yielding, now in wander mode.
                        m_targetFood = null; // 먹을 수 있는 대상을 찾습니다.
                        continue;
                    }


                    Vector2 targetPos = GameMgr.Instance.TankUI.WorldPosToCanvasRect(m_targetFood.transform.position);
                    Vector2 targetDir = (targetPos - Snail.m_pos).normalized;
                    speed = m_foodFollowingSpeed * Time.deltaTime;
                    // The chase moves at a fixed, time-scaled speed. Velocity is kept only so that
                    // facing and animation speed follow the chase direction.
                    Snail.m_pos = Vector2.MoveTowards(Snail.m_pos, targetPos, speed);
                    velocity = targetDir * speed;
                    // Within 10 canvas units the food counts as reached: it is eaten, and
                    // wandering restarts with a fresh heading and goal speed.
                    if (10 >= Vector2.Distance(Snail.m_pos, targetPos))
                    {
                        Eat(m_targetFood);
                        m_targetFood = null; // 먹을 수 있는 대상을 찾습니다.

                        velocity = newVelocity();
                        goalSpeed = RandomSpeed;
                    }
                }
                else
                {
                    if (Random.Range(0, m_accelRandom) < 10)
                    {
                        velocity = newVelocity();
                        goalSpeed = RandomSpeed;
                    }
                    // Speed eases toward goalSpeed, and the position moves by velocity * speed
                    // each frame.
                    speed = Mathf.Lerp(speed, goalSpeed, Time.deltaTime);
                    Snail.m_pos = Snail.m_pos + velocity * speed;
                }

                // 각도에 따라서 monster의 방향을 뒤집습니다.
                float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                // Facing is updated at most every 0.5 s, so the sprite does not flicker when the
                // velocity jitters.
                if (Time.time - changedFlipTime > 0.5f)
                {
                    m_spriteRenderer.transform.eulerAngles = GetAngle(velocity);
                    changedFlipTime = Time.time;
                }
            }

            // 화면 통과 불가능 처리
            // 캔버스 영역 밖은 통과할 수 없습니다.
            var left = GameMgr.GetCanvasReferenceSize().x / -2;
            // The horizontal limits are the canvas half-width, and the vertical limits form a
            // strip 50 to 200 units above the canvas bottom. Crossing a limit clamps the position
            // and mirrors that velocity component, so wandering bounces back.
            var right = GameMgr.GetCanvasReferenceSize().x / 2;

            var top = GameMgr.GetCanvasReferenceSize().y / -2 + 200;
            var bottom = GameMgr.GetCanvasReferenceSize().y / -2 +50;
            if (Snail.m_pos.x < left)
            {
                velocity.x *= -1;
                Snail.m_pos.x = left;
            }
            if (Snail.m_pos.y > top)
            {
                velocity.y *= -1;
                Snail.m_pos.y = top;
            }
            if (Snail.m_pos.x > right)
            {
                velocity.x *= -1;
                Snail.m_pos.x = right;
            }
            if (Snail.m_pos.y < bottom)
            {
                velocity.y *= -1;
                Snail.m_pos.y = bottom;
            }

            // The animation plays at normal speed or faster, scaling with the length of the step.
            m_spriteAnimator.Speed = Mathf.Max(1, velocity.magnitude);
            // 오브젝트의 위치가 변경됩니다.
            transform.localPosition = Snail.m_pos;

            // This uses the same depth rule as plants, z = (y - H/2) / H, so snails lower on
            // screen sit at a more negative z.
            var scaleRatio = -((GameMgr.GetCanvasReferenceSize().y / 2) - transform.localPosition.y) / GameMgr.GetCanvasReferenceSize().y;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, scaleRatio);

            // 잠시 대기 합니다.
            yield return null;
        }
    }
    /// <summary>
    /// Only the y rotation is returned: 180 when the heading lies in [-90, 90) degrees and 0
    /// otherwise. For example, (1, 1) at 45 degrees gives 180, and (-1, 0) at 180 degrees gives 0.
    /// </summary>
    Vector3 GetAngle(Vector2 velocity)
    {
        float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
        float rotY = 0;
        if (-90 <= angle && angle < 90)
        {
            rotY = 180;
        }
        if (30 <= angle && angle < 90)
        {
            angle = -30;
        }else if (-90 <= angle && angle < -30)
        {
            angle = 30;
        }else if (90 <= angle && angle < 150)
        {
            angle = -30;
        }else if (-150 <= angle && angle < -90)
        {
            angle = 30;
        }
        else
        {
            angle = 0;
        }
        return new Vector3(0, rotY, 0);
    }
    private IEnumerator CoMoveTurn()
    {
        while (true)
        {
            float reactionTime = m_reactionTime;
            // A target is picked only when none is held and nothing is paused. Either way, the
            // next check comes m_reactionTime seconds later.
            if (m_targetFood == null && !GameMgr.Instance.PauseAll && !Pause)
            {
                m_targetFood = SeekFood();
            }
            yield return new WaitForSeconds(reactionTime);
        }
    }

    private ItemBox SeekFood()
    {
        // Any random item box counts as food. If this yields null, CoMove simply keeps wandering.
        return GameMgr.Instance.TankUI.ItemBoxSpawner.GetRandomItemBox();
    }

    private void Eat(ItemBox food)
    {
        // The box is consumed through its own OnClick handler. The shared tank SoundFX source is
        // then switched to the Eat clip and restarted, cutting off whatever it was playing.
        food.OnClick();
        GameMgr.Instance.TankUI.SoundFX.clip = m_audioClips[(int)SoundFXType.Eat];
        GameMgr.Instance.TankUI.SoundFX.Play();
    }
    public bool Pause { get; set; }
    bool MoveStop { get; set; }
    public RefSnailSpawner RefSnailSpawner { get; set; }
}
