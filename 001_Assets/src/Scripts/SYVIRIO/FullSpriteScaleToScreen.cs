/*
 * Each frame, stretches the sprite to fill the main orthographic camera's view. It then multiplies
 * that fit by the canvas height divided by 10.
 */
using UnityEngine;

namespace SYVIRIO
{
	public class FullSpriteScaleToScreen : MonoBehaviour {
		[SerializeField]
		private RectTransform m_canvasRectTransform;

		private SpriteRenderer m_spriteRenderer;

		void Awake () {
			m_spriteRenderer = GetComponent<SpriteRenderer> ();
		}

		void Update () {
			Resize ();

			// With a canvas height of 10, the fitted scale is unchanged; a height of 20 doubles
			// it.
			transform.localScale = new Vector3 (transform.localScale.x * m_canvasRectTransform.rect.height / 10.0f
				, transform.localScale.y * m_canvasRectTransform.rect.height / 10.0f
				, 1);
		}

		private void Resize()
		{
			// Resetting first keeps the multiply in Update from compounding frame after frame.
			transform.localScale = new Vector3 (1, 1, 1);

			var width = m_spriteRenderer.sprite.bounds.size.x;
			var height = m_spriteRenderer.sprite.bounds.size.y;
			float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
			// For example, orthographicSize 5 gives a height of 10 world units, and at 1920x1080
			// the width is 10 / 1080 * 1920 ≈ 17.78.
			float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

			var scale = transform.localScale;
			scale.x = worldScreenWidth /  width;
			transform.localScale = scale;
			scale = transform.localScale;
			scale.y = worldScreenHeight /  height;
			transform.localScale = scale;
		}
	}

}
