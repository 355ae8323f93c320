// Stand-in for Unity's Mathf and Random
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;

		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Log(float f, float p) { return (float)Math.Log(f, p); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static int Clamp(int v, int min, int max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random
	{
		static readonly System.Random s_random = new System.Random();

		// int: max 제외, float: max 포함 (Unity 와 같이)
		// min > max: Unity answers from (max, min]
		public static int Range(int min, int max) { return max >= min ? (max == min ? min : s_random.Next(min, max)) : min - s_random.Next(0, min - max); }
		/// <summary>
		/// NextDouble stays below 1, so this never returns max, unlike Unity's float Range; value
		/// below likewise never gives 1.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
		public static float value { get { return (float)s_random.NextDouble(); } }
	}
}
