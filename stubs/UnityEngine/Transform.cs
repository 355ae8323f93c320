// Stand-in for Unity's Transform, RectTransform, Camera and RectTransformUtility: plain 2-D/3-D math (rotation kept as angles only)
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localEulerAngles;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		// Unity 처럼 0..360 으로
		public Vector3 localEulerAngles
		{
			get { return m_localEulerAngles; }
			set { m_localEulerAngles = Wrap(value); }
		}
		public Transform parent { get { return m_parent; } }

		#region 월드 값 (부모 위치 + 부모 스케일 × 로컬)
		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Vector3 eulerAngles
		{
			get { return m_parent == null ? localEulerAngles : Wrap(m_parent.eulerAngles + localEulerAngles); }
			set { localEulerAngles = m_parent == null ? value : value - m_parent.eulerAngles; }
		}
		internal Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Mul(m_parent.lossyScale, localScale); }
		}
		/// <summary>
		/// Points are scaled and offset but never rotated, unlike Unity's TransformPoint, so a
		/// rotated parent places its children differently than in Unity.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p) { return position + Mul(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 w) { return Div(w - position, lossyScale); }
		internal int Depth { get { return m_parent == null ? 0 : m_parent.Depth + 1; } }

		static float Wrap(float a)
		{
			a %= 360f;
			return a < 0 ? a + 360f : a;
		}
		static Vector3 Wrap(Vector3 v) { return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }
		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
		#endregion

		#region 계층
		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 pos = position, euler = eulerAngles, scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			Detach();
			m_parent = parent;
			if (parent != null)
				parent.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				eulerAngles = euler;
				localScale = parent == null ? scale : Div(scale, parent.lossyScale);
			}
			if (was != gameObject.activeInHierarchy)
				gameObject.Propagate(!was);
		}

		internal void Detach()
		{
			if (!ReferenceEquals(m_parent, null))
				m_parent.m_children.Remove(this);
			m_parent = null;
		}

		public void SetAsLastSibling()
		{
			if (m_parent == null)
				return;
			m_parent.m_children.Remove(this);
			m_parent.m_children.Add(this);
		}

		// 자식 경로 "a/b" (비활성 포함)
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_children)
					if (c.gameObject.name == part)
					{
						found = c;
						break;
					}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		// Transform 은 게임 객체와 함께만 파괴된다
		internal override void DestroyNow() { }
		#endregion
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		// pivot 은 가운데 (0.5, 0.5); 늘어나는 앵커는 부모 크기를 따른다
		public Rect rect
		{
			get
			{
				Vector2 s = sizeDelta;
				RectTransform p = parent as RectTransform;
				if (p != null)
				{
					Rect pr = p.rect;
					s += new Vector2(pr.width * (anchorMax.x - anchorMin.x), pr.height * (anchorMax.y - anchorMin.y));
				}
				return new Rect(-s.x / 2, -s.y / 2, s.x, s.y);
			}
		}

		Vector2 anchoredPosition
		{
			// This is the plain local position whatever the anchors are, while Unity measures
			// anchoredPosition from the anchor reference point.
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - sizeDelta * 0.5f; }
			set
			{
				Vector2 d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += d * 0.5f;
			}
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + sizeDelta * 0.5f; }
			set
			{
				Vector2 d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += d * 0.5f;
			}
		}

		// 왼쪽 아래부터 시계 방향
		public void GetWorldCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = TransformPoint(new Vector3(r.x, r.y, 0));
			corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
			corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
			corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
		}
	}

	// 직교 카메라: 화면 픽셀 (왼쪽 아래 0,0) ↔ 월드 (화면 가운데가 카메라 위치, 높이 = orthographicSize × 2)
	public sealed class Camera : Behaviour
	{
		static Camera s_main;

		public static Camera main
		{
			get
			{
				// When no camera exists, one is created at z -10. Unity's Camera.main gives null
				// if no enabled camera is tagged MainCamera.
				if (!s_main)
				{
					s_main = new GameObject("Main Camera").AddComponent<Camera>();
					s_main.transform.localPosition = new Vector3(0, 0, -10);
				}
				return s_main;
			}
		}

		public float orthographicSize { get; set; } = 5f;
		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float u = UnitsPerPixel;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * u, c.y + (p.y - Screen.height / 2f) * u, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			float u = UnitsPerPixel;
			return new Vector3((w.x - c.x) / u + Screen.width / 2f, (w.y - c.y) / u + Screen.height / 2f, w.z - c.z);
		}
	}

	// Camera 와 같은 변환; cam 이 null 이면 오버레이 캔버스처럼 화면 좌표 = 월드 좌표
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return cam != null ? cam.WorldToScreenPoint(worldPoint) : worldPoint;
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = cam != null
				? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z))
				: new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			// Always true, while Unity returns false when the screen ray misses the rectangle's
			// plane.
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 w;
			ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out w);
			localPoint = rect.InverseTransformPoint(w);
			return true;
		}
	}
}
