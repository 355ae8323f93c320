/*
 * Wraps System.Numerics.BigInteger with arithmetic and comparison operators, conversion from int,
 * short unit formatting, and a JSON converter that stores the value as a digit string. Every
 * operator returns a new wrapper rather than changing an operand.
 */
using System;
using Newtonsoft.Json;

namespace SYVIRIO
{
	/// <summary>
	/// 큰 수(Gold, HeartXP). 계산은 System.Numerics.BigInteger, 저장은 숫자 문자열
	/// </summary>
	[Serializable]
	[JsonConverter(typeof(BigInteger.Converter))]
	public struct BigInteger
	{
		private static readonly string[] s_units = { "", "K", "M", "B", "T" };

		private System.Numerics.BigInteger m_value;

		private BigInteger(System.Numerics.BigInteger value)
		{
			m_value = value;
		}

		public static implicit operator BigInteger(int value) { return new BigInteger(value); }
		/// <summary>
		/// Converting to int throws OverflowException when the value lies outside the int range.
		/// </summary>
		public static explicit operator int(BigInteger value) { return (int)value.m_value; }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.m_value + b.m_value); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.m_value - b.m_value); }
		public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.m_value * b.m_value); }
		public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.m_value); }
		public static bool operator <(BigInteger a, BigInteger b) { return a.m_value < b.m_value; }
		public static bool operator >(BigInteger a, BigInteger b) { return a.m_value > b.m_value; }
		public static bool operator <=(BigInteger a, BigInteger b) { return a.m_value <= b.m_value; }
		public static bool operator >=(BigInteger a, BigInteger b) { return a.m_value >= b.m_value; }

		public static BigInteger Pow(int value, int exponent)
		{
			return new BigInteger(System.Numerics.BigInteger.Pow(value, exponent));
		}

		// a/b (0..1), 게이지용
		public static float Ratio(BigInteger a, BigInteger b)
		{
			// A zero or negative divisor yields 1, a full gauge; otherwise the ratio is clamped to
			// 0..1, so 150 of 100 also gives 1.
			if (b.m_value <= 0)
				return 1f;
			return (float)Math.Min(1.0, Math.Max(0.0, (double)a.m_value / (double)b.m_value));
		}

		// 1234 -> 1.23K
		public string WithNumericUnit()
		{
			string digits = System.Numerics.BigInteger.Abs(m_value).ToString();
			// The unit steps up every three digits and stops at T; for example, 1234 has 4 digits,
			// so (4-1)/3 = 1 selects K.
			int unit = Math.Min((digits.Length - 1) / 3, s_units.Length - 1);
			if (unit == 0)
				return m_value.ToString();
			int head = digits.Length - unit * 3;
			// Two digits after the point are cut, not rounded, and trailing zeros drop: 1234 gives
			// 1.23K, 1000 gives 1.00 and then 1K, and 15000000 gives 15M.
			string text = (digits.Substring(0, head) + "." + digits.Substring(head, 2)).TrimEnd('0').TrimEnd('.');
			return (m_value.Sign < 0 ? "-" : "") + text + s_units[unit];
		}

		public static string WithNumericUnit(BigInteger value)
		{
			return value.WithNumericUnit();
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public class Converter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(BigInteger);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				// The token's text is parsed, so both digit strings and integer JSON numbers load.
				return new BigInteger(System.Numerics.BigInteger.Parse(reader.Value.ToString()));
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				// ToString gives the plain digits, so saved files hold the exact value whatever
				// its size.
				writer.WriteValue(value.ToString());
			}
		}
	}
}
