/*
 * Counts frames over one-second windows and draws the last count as an FPS label in the top-left
 * corner.
 */
using UnityEngine;


public class FPSCartoon : MonoBehaviour
{
    readonly GUIStyle guiStyleHeader = new GUIStyle();
    float timeleft;
    float fps;
    int frames;

    void Awake()
    {
        guiStyleHeader.fontSize = 14;
        guiStyleHeader.normal.textColor = new Color(1, 1, 1);
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, 30, 30), "FPS: " + (int)fps, guiStyleHeader);
    }
    void Update()
    {
        timeleft -= Time.deltaTime;
        frames++;
        // timeleft starts at zero, so the first frame closes a window at once and the label shows
        // 1 until a full second is counted.
        if (timeleft <= 0.0)
        {
            fps = frames;
            timeleft = 1f;
            frames = 0;
        }
    }
}
