/*
 * Draws a frame-time and FPS readout in the top-left corner, smoothing the per-frame delta so the
 * number stays steady.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    Rect rect;
    GUIStyle style = new GUIStyle();

    void Awake()
    {
        rect = new Rect(0, 0, Screen.width, Screen.height * 2 / 50);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = (int)(rect.height);
        style.normal.textColor = Color.black;
    }

    void Update()
    {
        // This is an exponential moving average: each frame moves the estimate 10% toward the
        // latest delta.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.backgroundColor = Color.yellow;
        GUI.Label(rect, text, style);
    }
}
