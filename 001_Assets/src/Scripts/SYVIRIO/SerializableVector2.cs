/*
 * A plain x,y struct for JSON saving that converts implicitly to and from Unity's Vector2 and
 * Vector3. Converting to Vector3 sets z to 0, and converting from Vector3 drops z.
 */
using System;
using UnityEngine;

namespace SYVIRIO
{
	/// <summary>
	/// json 저장용 Vector2 (x, y)
	/// </summary>
	[Serializable]
	public struct SerializableVector2
	{
		public float x;
		public float y;

		public SerializableVector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(SerializableVector2 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(SerializableVector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator SerializableVector2(Vector2 v) { return new SerializableVector2(v.x, v.y); }
		public static implicit operator SerializableVector2(Vector3 v) { return new SerializableVector2(v.x, v.y); }
	}
}
