/*
 * Counts frames in roughly one-second windows and shows the last count as an FPS label at the
 * top-left.
 */
using UnityEngine;

public class FPSCartoon : MonoBehaviour
{
    private float timeleft;

    private float fps;

    private int frames;

    private readonly GUIStyle guiStyleHeader = new GUIStyle();

    private void Awake()
    {
        this.guiStyleHeader.fontSize = 14;
        this.guiStyleHeader.normal.textColor = Color.white;
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(0f, 0f, 30f, 30f), "FPS: " + (int)this.fps, this.guiStyleHeader);
    }

    private void Update()
    {
        this.timeleft -= Time.deltaTime;
        this.frames++;
        // timeleft starts at 0, so the first frame closes a window that shows 1.
        if (this.timeleft <= 0f)
        {
            this.fps = this.frames;
            this.timeleft = 1f;
            this.frames = 0;
        }
    }
}
