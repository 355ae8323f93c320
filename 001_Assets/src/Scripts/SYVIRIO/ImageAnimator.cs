/*
 * Each frame, copies the current sprite of the inherited clip into the Image on this GameObject,
 * skipping frames that have no clip.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SYVIRIO
{
	[RequireComponent(typeof(Image))]
	public class ImageAnimator : Animator 
	{
		private Image m_image;
		
		void Awake () {
			base.Awake ();
			
			m_image = GetComponent<Image>();
		}
		
		// Update is called once per frame
		void Update () {
			base.Update();
			
			if (null == CurSpriteClip) {
				return;
			}
			
			m_image.sprite = CurSpriteClip.CurSprite;
		}
		
	}
}
