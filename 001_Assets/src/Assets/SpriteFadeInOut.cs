/*
 * After the base FadeInOut update runs, its ResultColor is copied onto this object's
 * SpriteRenderer every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteFadeInOut : FadeInOut
{
    SpriteRenderer m_spriteRenderer;

    protected new void Awake()
    {
        base.Awake();
        m_spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    protected new void Update()
    {
        base.Update();
        m_spriteRenderer.color = ResultColor;
    }
}
