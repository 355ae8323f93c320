/*
 * Base behaviour for a floating pickup that rises, drifts down to a line near the bottom of the
 * canvas and is destroyed after a timeout unless touched. Start either clicks at once or starts
 * the drift coroutine. A click stops the timeout and creates a DelayFunc that calls the subclass's
 * GiveReward and destroys the object. It also starts a second coroutine that carries the box to
 * the subclass's target while ticking that DelayFunc. The drift loop ends once the DelayFunc
 * exists, and global pause or MoveStop freezes both motion and the timeout.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SYVIRIO;

public abstract class ItemBox : MonoBehaviour {
	[SerializeField]
	private SpriteRenderer m_spriteRender;
	[SerializeField]
	private float m_speed = 1;
	[SerializeField]
	private float m_reachToGoalTime = 1;
	[SerializeField]
	private float m_timeout = 10;
	private bool m_canTimeout = true;
	private Image m_touchImage;
	private float m_elapsedTime = 0;
	private DelayFunc m_delayFunc;

	void Awake()
	{
		m_touchImage = transform.Find("Button").GetComponent<Image>();

		// Captures the prefab's scale; spawners may overwrite GoalScale right after instantiation.
		GoalScale = transform.localScale;
	}

	protected void Start()
	{
		Singleton<GameMgr>.Instance.TankUI.FxFishBubbles(gameObject);

		if(PerformClickOnStart)	OnClick();
		else					StartCoroutine(CoMove());
	}

	void Update()
	{
		if(Singleton<GameMgr>.Instance.PauseAll)
			return;
		if(MoveStop)
			return;

		if(m_canTimeout == false)
			return;

		m_elapsedTime += Time.deltaTime;
		if(m_timeout <= m_elapsedTime)
		{
			Destroy(gameObject);
			return;
		}

		// Blinks during the last 3 seconds, toggling every 0.2 s: at 8.1 s the index is 40, which
		// is even (shown), and at 8.3 s it is 41 (hidden).
		if(m_timeout <= m_elapsedTime + 3)
			m_spriteRender.enabled = (((int)(m_elapsedTime / 0.2f)) % 2) == 0;
	}

	IEnumerator CoMoveAfterTouch(Vector3 goal)
	{
		var maxDis = Vector3.Distance(goal, transform.localPosition);
		var initScale = transform.localScale;
		while(true)
		{
			if(Singleton<GameMgr>.Instance.PauseAll)
			{
				yield return null;
				continue;
			}

			if(MoveStop)
			{
				yield return null;
				continue;
			}

			transform.localPosition = Vector3.MoveTowards(transform.localPosition, goal, m_speed * Time.deltaTime);
			// Scale follows the fraction of distance covered: with 50 units left of 200, it is
			// 0.75 of the way to GoalScale.
			transform.localScale = Vector3.Lerp(initScale, GoalScale, 1 - Vector3.Distance(goal, transform.localPosition) / maxDis);

			m_delayFunc.Update();

			yield return null;
		}
	}

	IEnumerator CoMove()
	{
		Vector3 backScale = transform.localScale;
		var x = transform.localPosition.x;
		var y = transform.localPosition.y + 150;
		if(CanRandomPos)
		{
			x = Random.Range(transform.localPosition.x - 150, transform.localPosition.x + 150);
			y = Random.Range(transform.localPosition.y + 250, transform.localPosition.y + 450);
		}
		Vector3 up = new Vector3(x, y, 0);
		up = Singleton<GameMgr>.Instance.ConvertGridPosition(up);
		// The resting point keeps the rise point's x and sets y to 150 minus half the canvas
		// height.
		Vector3 goal = new Vector3(up.x, 150 - Singleton<GameMgr>.Instance.TankUI.CanvasRectSize().y / 2, 0);
		float elapsed = 0;
		bool collided = false;

		while(m_delayFunc == null)
		{
			if(Singleton<GameMgr>.Instance.PauseAll)
			{
				yield return null;
				continue;
			}
			if(MoveStop)
			{
				yield return null;
				continue;
			}

			elapsed += Time.deltaTime;
			// During the first second the box grows back from half size, reaching full size at 1/3
			// s because Lerp clamps, and it cannot be tapped.
			if(elapsed < 1)
			{
				transform.localScale = Vector3.Lerp(Vector3.one * 0.5f, backScale, elapsed * 3);
				transform.localPosition = Vector3.Lerp(transform.localPosition, up, m_speed * Time.deltaTime * 10);
				m_touchImage.raycastTarget = false;
			}
			else
			{
				m_touchImage.raycastTarget = !Touched;
				transform.localScale = backScale;
				transform.localPosition = Vector3.Lerp(transform.localPosition, goal, m_speed * 2 * Time.deltaTime);

				if(collided == false)
				{
					// The splash plays once, on the first frame the box is below the water
					// surface.
					if(transform.localPosition.y < Singleton<GameMgr>.Instance.TankUI.WaterTopPosition(0))
					{
						collided = true;
						Singleton<GameMgr>.Instance.TankUI.SplashWater(transform.localPosition, -0.1f);
					}
				}
			}

			yield return null;
		}
	}

	public bool PerformClickOnStart { get; set; }
	public bool Touched {get;set;}
	public bool Ggym {get;set;}
	public bool MoveStop {get;set;}
	public bool CanRandomPos {get;set;}
	public float ReachGoalTime{set{m_reachToGoalTime = value;}}
	public float Speed{set{m_speed = value;}}
	public Vector3 GoalScale{get;set;}

	public abstract Vector2 GetTarget();
	public abstract void GiveReward();

	protected virtual void OnTouched()
	{
		var goal = (Vector3)Singleton<GameMgr>.Instance.TankUI.ScreenToCanvasRect(GetTarget());
		var dis = Vector3.Distance(goal, transform.localPosition);

		m_canTimeout = false;
		// Speed is chosen so the distance is covered in m_reachToGoalTime, e.g. 300 units in 1 s
		// gives 300 per second.
		m_speed = dis / m_reachToGoalTime;
		m_delayFunc = new DelayFunc(()=>{
			GiveReward();
			Destroy(gameObject);
		}, m_reachToGoalTime);

		StartCoroutine(CoMoveAfterTouch(goal));
	}

	public void OnClick()
	{
		// Stops repeated clicks from giving a second reward.
		if(Touched)
			return;

		m_touchImage.raycastTarget = false;
		MoveStop = false;
		m_spriteRender.enabled = true;
		Touched = true;
		OnTouched();
	}
}
