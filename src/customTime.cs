/*
 * Supplies an unscaled frame delta: the scaled delta divided by timeScale, or the real time
 * elapsed since the previously recorded time when paused.
 */
using UnityEngine;

public class customTime : MonoBehaviour {

    static float prevRealTime;
    static float thisRealTime;
    public static float deltaTime
    {
        get
        {
            // For example, a delta of 0.01 at scale 0.5 gives 0.02.
            if (Time.timeScale > 0)
                return Time.deltaTime / Time.timeScale;
            else
                return Time.realtimeSinceStartup - prevRealTime;
        }
    }

    void Update()
    {
        prevRealTime = thisRealTime;
        thisRealTime = Time.realtimeSinceStartup;
    }
}
