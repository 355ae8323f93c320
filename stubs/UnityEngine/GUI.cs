// Stand-in for Unity's immediate-mode GUI as FPSDisplay uses it (state only, nothing is drawn)
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static Color backgroundColor = Color.white;

		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
