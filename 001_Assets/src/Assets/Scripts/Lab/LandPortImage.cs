/*
 * Every frame, puts this rect at x zero and shifts it vertically by half of how much its height
 * exceeds the assigned canvas rect's height, keeping z.
 */
using UnityEngine;

public class LandPortImage : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_canvasRectTransform;
    private RectTransform m_rectTransform;

    void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        transform.localPosition = new Vector3(0,
            (m_rectTransform.sizeDelta.y - m_canvasRectTransform.sizeDelta.y) * 0.5f,
            transform.localPosition.z);
    }
}
