/*
 * Plays named SpriteClips by advancing the current clip by Speed-scaled frame time each Update,
 * and subclasses read CurSpriteClip to draw. ReLoadSpriteClips replaces the clip set and starts on
 * the first clip. The three-argument ChangeClip queues a follow-up clip that takes over when its
 * timer runs out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYVIRIO
{
	/// <summary>
	/// SpriteClip 재생기. 그리기는 파생 클래스(ImageAnimator, SpriteAnimator)가 한다
	/// </summary>
	public class Animator : MonoBehaviour
	{
		private Dictionary<string, SpriteClip> m_animations = new Dictionary<string, SpriteClip>();
		private string m_nextClipName;		// 시간 지나면 바뀔 클립
		private float m_clipTime;

		public SpriteClip CurSpriteClip { get; private set; }
		public float Speed { get; set; }
		public bool Pause { get; set; }
		public Dictionary<string, SpriteClip> Animations { get { return m_animations; } }

		public SpriteClip[] ReLoadSpriteClips
		{
			set
			{
				m_animations = new Dictionary<string, SpriteClip>();
				foreach (SpriteClip clip in value)
				{
					m_animations[clip.Name] = clip;
				}
				// The first clip is made current without Reset, so it keeps whatever time it
				// already had.
				CurSpriteClip = value.Length > 0 ? value[0] : null;
			}
		}

		protected void Awake()
		{
			Speed = 1f;
		}

		protected void Update()
		{
			if (Pause || null == CurSpriteClip)
				return;

			float deltaTime = Time.deltaTime * Speed;
			CurSpriteClip.Update(deltaTime);
			if (m_nextClipName != null)
			{
				m_clipTime -= deltaTime;
				if (m_clipTime <= 0f)
					ChangeClip(m_nextClipName);
			}
		}

		public void ChangeClip(string clipName)
		{
			SpriteClip clip;
			m_nextClipName = null;
			// An unknown clip name leaves the current clip playing but still cancels any queued
			// follow-up.
			if (m_animations.TryGetValue(clipName, out clip))
			{
				clip.Reset();
				CurSpriteClip = clip;
			}
		}

		// clipName을 time초 재생 후 nextClipName으로
		public void ChangeClip(string clipName, float time, string nextClipName)
		{
			ChangeClip(clipName);
			m_nextClipName = nextClipName;
			m_clipTime = time;
		}
	}
}
