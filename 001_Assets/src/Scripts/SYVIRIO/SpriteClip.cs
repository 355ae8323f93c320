/*
 * Keeps elapsed time for a named sprite sequence and derives the current frame from it.
 */
using UnityEngine;

namespace SYVIRIO
{
	/// <summary>
	/// 이름 붙은 스프라이트 프레임 묶음. frameRate(초당 프레임)로 돈다
	/// </summary>
	public class SpriteClip
	{
		private const float DEFAULT_FRAME_RATE = 10f; // frameRate 0 이면 기본값

		private Sprite[] m_sprites;
		private float m_frameRate;
		private float m_time;

		public SpriteClip(string name, Sprite[] sprites, float frameRate)
		{
			Name = name;
			m_sprites = sprites;
			m_frameRate = frameRate > 0f ? frameRate : DEFAULT_FRAME_RATE;
		}

		public string Name { get; private set; }

		public Sprite CurSprite
		{
			// The frame index is elapsed time times frame rate, wrapped by the sprite count; at 10
			// fps, 0.25 s gives frame 2.
			get { return m_sprites.Length == 0 ? null : m_sprites[(int)(m_time * m_frameRate) % m_sprites.Length]; }
		}

		public void Reset()
		{
			m_time = 0f;
		}

		public void Update(float deltaTime)
		{
			m_time += deltaTime;
			// Time wraps after one full loop of sprites divided by rate seconds, so it stays
			// bounded.
			if (m_sprites.Length > 0)
				m_time %= m_sprites.Length / m_frameRate;
		}
	}
}
