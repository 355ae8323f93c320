/*
 * Displays an assigned texture by wrapping all of it in a new centre-pivoted sprite; while
 * enabled, the close handler sits in GameMgr's back-button list, so back hides the window.
 */
using UnityEngine;
using UnityEngine.UI;

// 찍은 수조 사진 보기
public class PictureUI : MonoBehaviour {
    [SerializeField]
    private Image m_image;

    public Texture2D ScreenShot
    {
        set
        {
            m_image.sprite = Sprite.Create(value, new Rect(0, 0, value.width, value.height), new Vector2(0.5f, 0.5f));
        }
    }

    void OnEnable()
    {
        GameMgr.Instance.BackSpaceFunctors.Add(OnCloseClick);
    }

    void OnDisable()
    {
        GameMgr.Instance.BackSpaceFunctors.Remove(OnCloseClick);
    }

    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }
}
