/*
 * Renders one Food record as a sinking, spinning sprite. A coroutine re-randomizes speed, heading
 * and spin every 3 seconds, Update moves the stored position along m_goal and writes it to the
 * transform, and Hp drives a damage effect. Movement stops while PauseAll or Pause is set.
 */
using System.Collections;
using UnityEngine;

public class FoodUI : MonoBehaviour {
	[SerializeField]
	private Food m_food;

	[SerializeField]
	private SpriteRenderer m_spriteRenderer;

	[SerializeField]
	private Vector3 m_goal;

	[SerializeField]
	private float m_speed;

	private _2dxFX_DestroyedFX m_fx;
	private float m_rotationSpeed;
	
	[SerializeField]
	private float m_minSpeed = 0.05f;
	
	[SerializeField]
	private float m_maxSpeed = 0.1f;
	private float m_y = -10f;

	private float m_x = 1f;

	private void Awake() {
		m_fx = GetComponentInChildren<_2dxFX_DestroyedFX>();
		// Random spin direction, -1 or 1; GoalPos flips it.
		m_x = Random.Range(0, 2) == 0 ? -1f : 1f;
	}

	private void Start() {
		transform.localPosition = m_food.m_pos;
		
		if(GameMgr.Instance.TankUI.FoodSprites.Length > m_food.m_level) {
			m_spriteRenderer.sprite = GameMgr.Instance.TankUI.FoodSprites[m_food.m_level];
		}
		if (IsBig) {
			transform.localScale = Vector3.one * 3;
		}
		
		StartCoroutine(LoopRandomTurn());
	}
	
	private void Update() {
		if(GameMgr.Instance.PauseAll) {
			return;
		}

		if (Pause) return;

		// Force eases back toward 0, adding to both speed and spin while it lasts.
		Force = Mathf.Lerp(Force, 0f, Time.deltaTime * 2f);
		m_food.m_pos = (Vector3)m_food.m_pos + (m_goal * (m_speed + Force) * Time.deltaTime);
		// m_goal is not normalized and its y stays -10, so food sinks until the floor at
		// MAIN_BAR_SIZE above the canvas bottom.
		m_food.m_pos = new Vector3(m_food.m_pos.x, Mathf.Max(m_food.m_pos.y, GameMgr.MAIN_BAR_SIZE - GameMgr.Instance.TankUI.CanvasRectSize().y/2), 0);
		
		transform.localPosition = GameMgr.Instance.ConvertGridPosition(m_food.m_pos);
		// Spin is added per frame, not scaled by deltaTime.
		transform.localEulerAngles = new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + m_rotationSpeed + Force * m_x);
	}
	
	private IEnumerator LoopRandomTurn() {
		while(true) {
			m_speed = Random.Range(m_minSpeed, m_maxSpeed);
			// Heading x drifts by up to 1 each cycle and accumulates.
			m_goal = new Vector3(m_goal.x + Random.Range(-1f, 1f), m_y, 0f);
			m_rotationSpeed = Random.Range(m_minSpeed, m_maxSpeed);
			yield return new WaitForSeconds(3f);
		}
	}

	public int NutritiousValue {
		get { return m_food.m_nutritiousValue; }
		set { m_food.m_nutritiousValue = value; }
	}

	public float Hp {
		get { return m_food.m_hp; }
		set { 
			m_food.m_hp = value;
			
			// Example: hp 2 of max 5 gives percent 0.6 and Destroyed 0.3.
			float percent = 1f - Hp / MaxHp;
			m_fx.Destroyed = Mathf.Lerp(0f, 0.5f, percent);
		}
	}

	public float MaxHp {
		get { return m_food.m_maxHp; }
	}

	public bool IsBig {
		get { return m_food.m_isBig; }
	}

	public Vector3 GoalPos {
		get { return m_goal; }
		set { m_goal = value; m_x *= -1; }
	}

	public float Force {
		get;
		set;
	}

	public bool Pause {
		get;
		set;
	}

	public SpriteRenderer SpriteRenderer {
		get { return m_spriteRenderer; }
		set { m_spriteRenderer = value; }
	}

	public Food Food {
		get { return m_food; }
		set { m_food = value; }
	}

}
