/*
 * Plays the localized texts in the speech box each time it is enabled. The box's OnFinishSpeech
 * message, sent up through its parents, hides the box and passes OnFinishUI upward with this
 * object.
 */
using UnityEngine;

// 튜토리얼 첫 이야기: 말풍선이 끝나면 OnFinishUI를 위로 보낸다
public class PrologueUI : MonoBehaviour
{
    [SerializeField]
    private SpeechBox m_speechBox;
    [SerializeField, TextArea(3, 10)]
    private string[] m_texts;

    private void OnEnable()
    {
        m_speechBox.StartSpeech(GameMgr.Instance.MultiLang.GetStrings(m_texts));
    }

    private void OnFinishSpeech()
    {
        m_speechBox.gameObject.SetActive(false);
        SendMessageUpwards("OnFinishUI", this);
    }

    public void OnClick()
    {
        m_speechBox.SpeechToTheEndOfPage();
    }
}
