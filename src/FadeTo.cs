/*
 * Tweens a UI Image's color from From to To over Duration seconds after Delay, shaped by Curve,
 * and RewindFade runs it backward. OnEnable fetches the Image and, when playOnEnable is set,
 * resets it and starts Fade. Play can restart the fade at any time, and Kill jumps to the end
 * colour and halts all fades. A finished run either loops or disables the component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeTo : MonoBehaviour {
	private float _lerpStartTime;
	public float Duration = 1f;
	public bool loop;
	public AnimationCurve Curve;
	public Color From;
	public Color To;
	public float Delay;
	
	public bool playOnEnable = true;
	public bool disableAfter = true;
	//Resources
	private Image image;
	
	
	void OnEnable ()
	{

		image = GetComponent<Image>();

        if (playOnEnable){
            ResetToBeginning();
            _lerpStartTime = Time.time;
            StartCoroutine(Fade());
        }
    }
	
	public void Play(){
        enabled = true;
        // Activation runs OnEnable, which sets up the image reference that ResetToBeginning and
        // Fade read.
        gameObject.SetActive(true);
        ResetToBeginning();
		_lerpStartTime = Time.time;
        gameObject.SetActive(true);
        StopAllCoroutines();    // one fade at a time, also when OnEnable just started one
        StartCoroutine(Fade());
	}

    public void Kill(){
        // Relies on image having been fetched by an earlier OnEnable.
        image.color = To;
        StopAllCoroutines();
    }
	
	public void ResetToBeginning(){
		if (image != null){
			image.color =  From;
		}
	}
	public void RewindToBeginning()
	{
		StartCoroutine(RewindFade());
	}
	
	IEnumerator Fade()
	{
		yield return new WaitForSeconds(Delay);
		float Perc = 0f;
		while (Perc < Duration)
		{
			Perc  += Time.deltaTime;
			// Perc is elapsed seconds: with Duration 2 and Perc 0.5 the curve is sampled at 0.25,
			// and Color.Lerp clamps the curve's value to [0,1].
			image.color = Color.Lerp(From, To, Curve.Evaluate(Perc / Duration));
			yield return null;
		}
		if(loop){
			StartCoroutine( Fade() );
		}
		else if(disableAfter)
		{
			enabled = false;
		}
	}
	IEnumerator RewindFade()
	{
		yield return new WaitForSeconds(Delay);
		float Perc = Duration;
		while (Perc > 0)
		{
			Perc  -= Time.deltaTime;
			// Counting Perc down from Duration reverses the sweep, moving the colour from To
			// toward From.
			image.color = Color.Lerp(From, To, Curve.Evaluate(Perc / Duration));
			yield return null;
		}
		if (loop){
			StartCoroutine( RewindFade() );
		}
		else if(disableAfter)
		{
			enabled = false;
		}
	}
}
