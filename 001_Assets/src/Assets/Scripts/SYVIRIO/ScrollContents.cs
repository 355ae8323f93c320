/*
 * Lays out child objects in a grid inside a ScrollRect's content area and resizes that area to fit
 * them. Add parents and anchors an item, appends it to m_objs, then AdjContentSize places it in
 * the cell given by its list position. Remove shifts each later item back one cell by copying
 * positions before deleting, then resizes. Awake runs init, which centres the content anchors
 * before any item is added.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace SYVIRIO
{
	public class ScrollContents : MonoBehaviour
	{
		[Serializable]
		public class TableDesc 
		{
			public MetricType type;
			public int limit = 1;
		}
		public enum MetricType {Row, Col};

		[SerializeField]
		protected ScrollRect m_scrollRect;

		[SerializeField]
		protected TableDesc m_tableDesc;

		protected bool m_isAwake;

		protected List<GameObject> m_objs = new List<GameObject>();
		public List<GameObject> Objs { get { return m_objs; } }

		protected void Awake()
		{
			m_isAwake = true;

			init ();
		}

		protected virtual void init()
		{
			m_scrollRect.content.anchorMin = new Vector2 (0.5f, 0.5f);
			m_scrollRect.content.anchorMax = new Vector2 (0.5f, 0.5f);
		}

		/// <summary>
		/// The cell size comes from the contentItem argument, so all items sit on one uniform grid.
		/// Example: limit 3 with 5 items gives the last item index 4, so lastRowIndex 1 and
		/// lastColIndex 1. In Row mode, lastRowIndex steps right and lastColIndex steps down, so
		/// each column holds limit items. The content then becomes 2 cells wide and 3 tall.
		/// </summary>
		protected virtual void AdjContentSize(Vector2 contentItem, GameObject obj)
		{
			int lastRowIndex = (m_objs.Count - 1) / m_tableDesc.limit;
			int lastColIndex = (m_objs.Count - 1) % m_tableDesc.limit;

			// Clamping to the item count keeps a part-filled first line from being sized to the
			// full limit.
			int limit = Mathf.Min (m_objs.Count, m_tableDesc.limit);

			Vector3 orginContentItem;
			// This is the centre of the first cell, half a cell right and down from the top-left
			// anchor that Add sets. The y value is negative because UI y grows upward.
			orginContentItem.x = contentItem.x / 2.0f;
			orginContentItem.y = contentItem.y / -2.0f;
			switch (m_tableDesc.type) {
			case MetricType.Row:
				if (null != obj) {
					obj.transform.localPosition = new Vector3 (orginContentItem.x + lastRowIndex * contentItem.x, orginContentItem.y - lastColIndex * contentItem.y, 0);
				}
				m_scrollRect.content.sizeDelta = new Vector2 ((lastRowIndex + 1) * contentItem.x, limit * contentItem.y);
				break;
			case MetricType.Col:
				if (null != obj) {
					obj.transform.localPosition = new Vector3 (orginContentItem.x + lastColIndex * contentItem.x, orginContentItem.y - lastRowIndex * contentItem.y, 0);
				}
				m_scrollRect.content.sizeDelta = new Vector2 (limit * contentItem.x, (lastRowIndex + 1) * contentItem.y);
				break;
			}
		}

		public virtual void Add(GameObject obj)
		{
			RectTransform rectTransform = obj.GetComponent<RectTransform> ();
			obj.transform.SetParent (m_scrollRect.content.transform);
			obj.transform.localScale = Vector3.one;

			rectTransform.anchorMin = Vector2.up;
			rectTransform.anchorMax = Vector2.up;

			// Insert to last index
			m_objs.Add (obj);

			AdjContentSize (rectTransform.sizeDelta, obj);
		}

		public void Remove(GameObject obj, bool destroy)
		{
			RectTransform rectTransform = obj.GetComponent<RectTransform> ();

			int index = m_objs.IndexOf(obj);
			// Positions must be copied before RemoveAt, while the indices still match the items on
			// screen.
			for (int i = m_objs.Count - 1; i > index; i--) {
				m_objs [i].transform.localPosition = m_objs [i - 1].transform.localPosition;
			}

			// Remove item from list
			m_objs.RemoveAt (index);

			// Adjust contents size
			AdjContentSize (rectTransform.sizeDelta, null);

			if (destroy) {
				UnityEngine.Object.Destroy (obj);
			}
		}

		public void Clear()
		{
			foreach (GameObject obj in m_objs) {
				UnityEngine.Object.Destroy(obj);
			}

			m_objs.Clear ();
		}
	}



}
