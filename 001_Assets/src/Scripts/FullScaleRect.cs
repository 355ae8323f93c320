/*
 * Each frame copies the canvas RectTransform's sizeDelta onto this object's, so it follows canvas
 * resizes.
 */
using UnityEngine;

public class FullScaleRect : MonoBehaviour {
	[SerializeField]
	private RectTransform m_canvasRectTransform;

	private RectTransform m_rectTransform;

	private void Awake() {
		m_rectTransform = GetComponent<RectTransform>();
	}

	private void Update() {
		m_rectTransform.sizeDelta = m_canvasRectTransform.sizeDelta;
	}
}
