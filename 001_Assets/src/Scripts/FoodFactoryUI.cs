/*
 * Maps Percent onto the child effect's Destroyed value each frame, from 0.5 at Percent 0 down to 0
 * at 1; Lerp clamps values outside that range.
 */
using UnityEngine;

public class FoodFactoryUI : MonoBehaviour {
	[SerializeField]
	private SpriteRenderer m_spriteRenderer;
	
	private _2dxFX_DestroyedFX m_fx;

	public float Percent {
		get;
		set;
	}

	public Sprite Sprite {
		set {
			m_spriteRenderer.sprite = value;
		}
	}

	private void Awake() {
		m_fx = GetComponentInChildren<_2dxFX_DestroyedFX>();
		m_fx.Destroyed = 0.5f;
	}

	private void Update() {
		m_fx.Destroyed = Mathf.Lerp(0.5f, 0f, Percent);
	}
}
