using UnityEngine;
using UnityEngine.UI;

namespace SYVIRIO
{
	[RequireComponent(typeof(Image))]
	public class ImageAnimator : Animator 
	{
		private Image m_spriteRenderer;
		
		void Awake () {
			base.Awake ();
			
			m_spriteRenderer = GetComponent<Image>();
		}
		
		// Update is called once per frame
		void Update () {
			base.Update();
			
			if (null == CurSpriteClip) {
				return;
			}
			
			m_spriteRenderer.sprite = CurSpriteClip.CurSprite;
		}
		
	}
}
