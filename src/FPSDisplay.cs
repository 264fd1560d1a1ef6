/*
 * Caps the target frame rate at 60 and draws frame time and frames per second in red at the top
 * left, with text sized at 2% of the screen height.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour

{
    float deltaTime = 0.0f;

    void Start()
    {
        Application.targetFrameRate = 60;
    }
    void Update()
    {
        // Exponential smoothing moves deltaTime 10% toward the latest frame time each frame, so
        // one 50 ms spike on a 16 ms average lifts it only to 19.4 ms.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = Color.red;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;

        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        GUI.Label(rect, text, style);
    }
}
