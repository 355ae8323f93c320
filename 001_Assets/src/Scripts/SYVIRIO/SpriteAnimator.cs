/*
 * Shows the base Animator's current frame on the required SpriteRenderer; Awake and Update call
 * the base versions they hide.
 */
using UnityEngine;

namespace SYVIRIO
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class SpriteAnimator : Animator
	{
		private SpriteRenderer m_spriteRenderer;

		void Awake () {
			base.Awake ();

			m_spriteRenderer = GetComponent<SpriteRenderer>();
		}

		void Update () {
			base.Update();

			if (null == CurSpriteClip) {
				return;
			}

			m_spriteRenderer.sprite = CurSpriteClip.CurSprite;
		}
	}
}
