// Stand-in for Unity's assets: Sprite, Texture2D, TextAsset, AudioClip (state only, no pixels decoded)
namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D() : this(100, 100) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color[width * height]; }
		/// <summary>
		/// The format and mipChain arguments are ignored; pixels are always held as a Color array
		/// of width × height.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] colors) { m_pixels = (Color[])colors.Clone(); }
		// 화면을 그리지 않으므로 읽은 픽셀은 빈 값
		public void ReadPixels(Rect source, int destX, int destY) { }
		/// <summary>
		/// Does nothing here; Unity uploads the pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		// 빈 자리표시 스프라이트 (100x100 픽셀, 1 유닛)
		public Sprite() : this(new Texture2D(), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100f) { }
		Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			this.texture = texture; this.rect = rect; this.pivot = pivot; this.pixelsPerUnit = pixelsPerUnit;
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite(texture, rect, pivot, pixelsPerUnit);
		}

		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f);
				Vector3 center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0);
				return new Bounds(center, size);
			}
		}
	}

	public class TextAsset : Object
	{
		public TextAsset() { bytes = new byte[0]; }
		public TextAsset(byte[] bytes) { this.bytes = bytes; }

		public byte[] bytes { get; private set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
	}

	public class AudioClip : Object
	{
	}
}
