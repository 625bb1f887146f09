/*
 * Fades a CanvasGroup's alpha from From to To over Duration seconds after Delay, shaped by Curve,
 * and RewindFade plays the same path backward. OnEnable (when playOnEnable is set) and Play both
 * snap alpha to From and start Fade. The playing flag is true while a run is active. A finished
 * run either restarts itself for loop or disables the component when disableAfter is set.
 */
using UnityEngine;
using System.Collections;


	public class AlphaTo : MonoBehaviour {
		private float _lerpStartTime;

		public float Duration = 1f;
		public bool loop;
		public bool playing;
		public bool ignoreTimescale;
		public AnimationCurve Curve;

		public float From;
		public float To;
		public float Delay;
		
		public bool playOnEnable = true;
		public bool disableAfter = true;

		//Resources
		private CanvasGroup cGroup;
		
		
		void OnEnable ()
		{
			cGroup = GetComponent<CanvasGroup>();
			
			if(playOnEnable){
				ResetToBeginning();
				_lerpStartTime = Time.time;
				StartCoroutine(Fade());
			}
		}
		
		public void Play(){
			ResetToBeginning();
			_lerpStartTime = Time.time;
			StartCoroutine(Fade());
		}
		
		public void ResetToBeginning()
		{
			if (cGroup != null){
				cGroup.alpha =  From;
			}
		}
		public void RewindToBeginning()
		{
			StartCoroutine(RewindFade());
		}
		
		IEnumerator Fade()
		{
			playing = true;
			yield return new WaitForSeconds(Delay);
			float Perc = 0f;
			// Perc counts elapsed seconds, and dividing by Duration gives the curve input:
			// Duration 2 and Perc 0.5 sample Curve at 0.25. The last step may pass Duration, and
			// Mathf.Lerp clamps the curve's value to [0,1], keeping alpha between From and To.
			while (Perc < Duration)
			{
				if(ignoreTimescale){
					// With ignoreTimescale set, the step comes from customTime.deltaTime instead
					// of Time.deltaTime.
					Perc  += customTime.deltaTime;	
				}
				else{
					Perc  += Time.deltaTime;
				}
				cGroup.alpha = Mathf.Lerp(From, To, Curve.Evaluate(Perc / Duration));
				yield return null;
			}
			if(loop){
				StartCoroutine( Fade() );
			}
			else if(disableAfter)
			{
				enabled = false;
			}
			// A looping run has already started the next cycle, which is playing.
			playing = loop;
		}
		IEnumerator RewindFade()
		{
			playing = true;
			yield return new WaitForSeconds(Delay);
			float Perc = Duration;
			// Counting down from Duration to 0 samples the curve from 1 to 0, so alpha moves from
			// To back toward From.
			while (Perc > 0)
			{
				if(ignoreTimescale){
					Perc  -= customTime.deltaTime;	
				}
				else{
					Perc  -= Time.deltaTime;
				}
				cGroup.alpha = Mathf.Lerp(From, To, Curve.Evaluate(Perc / Duration));
				yield return null;
			}
			if (loop){
				StartCoroutine( RewindFade() );
			}
			else if(disableAfter)
			{
				enabled = false;
			}
			// A looping run has already started the next cycle, which is playing.
			playing = loop;
		}
	}
