/*
 * Tweens one float property, named by varName, on the assigned Renderer's material from From to To
 * over Duration seconds after Delay, shaped by Curve. OnEnable (when playOnEnable is set) and Play
 * reset the property to From and start Fade, and RewindFade plays it backward. Each run sets
 * playing. At the end it restarts for loop or disables the component when disableAfter is set.
 */
using UnityEngine;
using System.Collections;

	public class MatAlphaTo : MonoBehaviour {
		private float _lerpStartTime;
		public float Duration = 1f;
		public bool loop;
		public bool playing;
		public AnimationCurve Curve;
		public Renderer renderer;
		/// <summary>
		/// This is the shader property name passed to Material.SetFloat, and it must match a float
		/// property of the material's shader to have any effect.
		/// </summary>
		public string varName;
		
		public float From;
		public float To;
		public float Delay;
		
		public bool playOnEnable = true;
		public bool disableAfter = true;

		void OnEnable ()
		{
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
			if (renderer != null){
				renderer.material.SetFloat(varName,  From);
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
			while (Perc < Duration)
			{
				Perc  += Time.deltaTime;
				// Perc is elapsed seconds: Duration 2 and Perc 1 sample Curve at 0.5, and
				// Mathf.Lerp clamps that sample to [0,1] before blending.
				renderer.material.SetFloat(varName, Mathf.Lerp(From, To, Curve.Evaluate(Perc / Duration)));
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
			// Counting down from Duration sweeps the property from To back toward From.
			while (Perc > 0)
			{
				Perc  -= Time.deltaTime;
				renderer.material.SetFloat(varName, Mathf.Lerp(From, To, Curve.Evaluate(Perc / Duration)));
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
