// Stand-in for the 2DxFX sprite effects asset: the effect components with the fields the game sets.
using UnityEngine;
using UnityEngine.EventSystems;

public class _2dxFX_DestroyedFX : MonoBehaviour
{
	/// <summary>
	/// Only stored in this stub. In the 2DxFX asset this value drives the sprite's shader, but here
	/// the sprite looks unchanged.
	/// </summary>
	public float Destroyed;
}

public class _2dxFX_DesintegrationFX : MonoBehaviour
{
	public float Desintegration;
}

public class _2dxFX_BurningFX : MonoBehaviour
{
	public float Colors = 1f;
}

// Scratch: drags clear the cells of a coarse grid over the object's rect (the screen when it has none).
public class _2dxFX_Scratch : MonoBehaviour, IPointerDownHandler, IDragHandler
{
	private const int Cells = 8;

	public bool CanScratch;

	private bool[] m_cleared = new bool[Cells * Cells];
	private int m_clearedCount;
	private bool m_stroke;
	private Vector2 m_last;

	// cleared share, 0..1
	public float Percent { get { return (float)m_clearedCount / (Cells * Cells); } }

	public void Clear()
	{
		m_cleared = new bool[Cells * Cells];
		m_clearedCount = 0;
		m_stroke = false;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		m_stroke = false;
		Scratch(eventData.position);
	}

	public void OnDrag(PointerEventData eventData)
	{
		Scratch(eventData.position);
	}

	// clears the cells along the stroke from the last point to this one
	private void Scratch(Vector2 screenPos)
	{
		if (!CanScratch)
			return;
		float x = screenPos.x, y = screenPos.y, w = Screen.width, h = Screen.height;
		RectTransform rt = GetComponent<RectTransform>();
		if (rt != null && rt.rect.width > 0 && rt.rect.height > 0)
		{
			Vector2 local;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, screenPos, Camera.main, out local);
			x = local.x - rt.rect.x;
			y = local.y - rt.rect.y;
			w = rt.rect.width;
			h = rt.rect.height;
		}
		Vector2 p = new Vector2(x * Cells / w, y * Cells / h);
		Vector2 from = m_stroke ? m_last : p;
		int steps = 1 + (int)(Vector2.Distance(from, p) * 2);
		for (int i = 0; i <= steps; ++i)
		{
			Vector2 q = Vector2.Lerp(from, p, (float)i / steps);
			int cx = (int)System.Math.Floor(q.x), cy = (int)System.Math.Floor(q.y);
			if (cx < 0 || cy < 0 || cx >= Cells || cy >= Cells || m_cleared[cy * Cells + cx])
				continue;
			m_cleared[cy * Cells + cx] = true;
			++m_clearedCount;
		}
		m_stroke = true;
		m_last = p;
	}
}
