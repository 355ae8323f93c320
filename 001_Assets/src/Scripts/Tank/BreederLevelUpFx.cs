/*
 * Waits one second after enabling, slides the object to m_goal, then triggers a food gift event
 * and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class BreederLevelUpFx : MonoBehaviour {
    [SerializeField]
    private Vector3 m_goal;
    [SerializeField]
    private float m_speed = 1;

    void OnEnable()
    {
        StartCoroutine(CoLevelUpFx());
    }

    IEnumerator CoLevelUpFx()
    {
        yield return new WaitForSeconds(1f);
        Vector3 ori = transform.localPosition;
        float elapsed = 0f;
        while (elapsed < 1f)
        {
            // With m_speed 2, elapsed reaches 1 after about 0.5 s; Lerp clamps any overshoot so
            // the last frame lands on m_goal.
            elapsed += Time.deltaTime * m_speed;
            transform.localPosition = Vector3.Lerp(ori, m_goal, elapsed);
            yield return null;
        }

        GameMgr.Instance.TankUI.ItemBoxSpawner.GiftEvent(GameMgr.ItemBoxType.Food, 0.2f, 1f);

        Destroy(gameObject);
    }
}
