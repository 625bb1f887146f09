/*
 * Slides the object's local position to a target over SlideDuration seconds of unscaled time,
 * shaped by Curve, and heads to HomePosition on Start.
 */
using UnityEngine;
using System.Collections;

public class SlidingUi : MonoBehaviour
{
    public float SlideDuration = 0.25f;
    public AnimationCurve Curve;
    public Vector3 HomePosition;

    private Vector3 m_lastPosition;
    private Vector3 m_nextPosition;


    void Start()
    {
        SlideTo(HomePosition);
    }

    void Update()
    {

    }
    
    /// <summary>
    /// Expects "x,y" in invariant culture and keeps the current z, so "120.5,-40" targets (120.5,
    /// -40, z).
    /// </summary>
    public void SlideTo(string str)
    {
        var vectors = str.Split(','); //separate our vector 
        m_lastPosition = transform.localPosition;
        m_nextPosition = new Vector3(float.Parse(vectors[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(vectors[1], System.Globalization.CultureInfo.InvariantCulture), transform.localPosition.z);
        // Stopping the running slide lets a new call restart from wherever the object currently
        // is.
        StopAllCoroutines();
        StartCoroutine(DoSlide());
    }

    public void SlideTo(Vector3 pos)
    {
        m_lastPosition = transform.localPosition;
        m_nextPosition = pos;
        StopAllCoroutines();
        StartCoroutine(DoSlide());
    }

    IEnumerator DoSlide()
    {
        float Perc = 0;
        float scale = 0;

        while (Perc < SlideDuration)
        {
            Perc += Time.unscaledDeltaTime;
            // Lerp clamps t to 0..1, so the final frame lands on the target when the curve ends at
            // 1.
            transform.localPosition = Vector3.Lerp(m_lastPosition, m_nextPosition, Curve.Evaluate(Perc / SlideDuration));
            yield return null;
        }
    }
}
