/*
 * Outlines one sprite at a time. TurnOn moves the shared outline renderer under the target, then
 * scales and tints it. Update keeps copying the target's sprite and flip, so the outline follows
 * animation. TurnOff clears the target, which stops Update from copying.
 */
using UnityEngine;

// 외곽선 켜기/끄기: 대상 스프라이트를 조금 크게 한 색으로 그 뒤에 겹쳐 그린다
public class OutlineOnOff : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer m_outline;
    [SerializeField]
    private Color m_color = Color.green;
    [SerializeField]
    private float m_scale = 1.1f;

    private SpriteRenderer m_target;

    public void TurnOn(GameObject target)
    {
        m_target = target.GetComponent<SpriteRenderer>();
        m_outline.transform.SetParent(target.transform);
        m_outline.transform.localPosition = Vector3.zero;
        m_outline.transform.localScale = Vector3.one * m_scale;
        m_outline.color = m_color;
        m_outline.gameObject.SetActive(true);
        Update();
    }

    public void TurnOff()
    {
        m_target = null;
        m_outline.gameObject.SetActive(false);
    }

    void Update()
    {
        if (m_target == null)
            return;
        m_outline.sprite = m_target.sprite;
        m_outline.flipX = m_target.flipX;
        // One sorting step behind the target, so only the enlarged rim of the copy shows.
        m_outline.sortingOrder = m_target.sortingOrder - 1;
    }
}
