/*
 * Keeps OnCloseClick in GameMgr's BackSpaceFunctors only while this object is enabled.
 */
using UnityEngine;
using SYVIRIO;

public class CreditInfoUI : MonoBehaviour
{
    void OnEnable()
    {
        Singleton<GameMgr>.Instance.BackSpaceFunctors.Add(OnCloseClick);
    }

    void OnDisable()
    {
        Singleton<GameMgr>.Instance.BackSpaceFunctors.Remove(OnCloseClick);
    }

    public void OnCloseClick()
    {
        // Deactivating fires OnDisable, which unregisters this handler.
        gameObject.SetActive(false);
    }
}
