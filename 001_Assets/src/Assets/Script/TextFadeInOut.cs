/*
 * Copies the base class's ResultColor onto this object's Text component every frame, after the
 * base update runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFadeInOut : FadeInOut
{
    private Text m_text;

	protected new void Awake ()
    {
        base.Awake();
        m_text = gameObject.GetComponent<Text>();
    }

	protected new void Update ()
	{
        base.Update();
        m_text.color = ResultColor;
    }
}
