using UnityEngine;
using UnityEngine.UI;

public class SpriteFadeInOut : FadeInOut
{
    SpriteRenderer m_image;

    protected new void Awake()
    {
        base.Awake();
        m_image = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    protected new void Update()
    {
        base.Update();
        m_image.color = ResultColor;
    }
}
