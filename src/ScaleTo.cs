/*
 * Scales an object from StartScale to EndScale over Duration seconds after Delay, shaped by Curve,
 * starting on enable when playOnAwake is set or when Play is called. Disabling stops every running
 * scale and, with autoReset on, puts the scale back to StartScale. RewindScale plays the sweep
 * backward. After each forward run, disableObject, if assigned, is deactivated whether or not the
 * run loops.
 */
using UnityEngine;
using System.Collections;


	public class ScaleTo : MonoBehaviour {

		private float _lerpStartTime;
		public float Duration = 1f;
		public bool loop;
		public bool ignoreTimescale;
		public AnimationCurve Curve;

		public Vector3 StartScale;
		public Vector3 EndScale;
		public float Delay;

		/// <summary>
		/// This is checked in OnEnable, so it applies on every enable and not only the first.
		/// </summary>
		public bool playOnAwake = true;
		public bool disableAfter = true;

		public bool autoReset = true;

		void OnEnable ()
		{
			if(playOnAwake){
				Play(); 
			}
		}

		public void Play(){
			ResetToBeginning();
			StartCoroutine(Scale());
		}

		void OnDisable(){
			ResetToBeginning();
			StopAllCoroutines();
		}



		public void ResetToBeginning()
		{
			// With autoReset off, Play and OnDisable leave the current scale alone, and the first
			// frame of a new run sets it straight from the StartScale–EndScale blend.
			if (!autoReset) return;

			transform.localScale = StartScale;
		}

		public void RewindToBeginning()
		{
			StartCoroutine(RewindScale());
		}

		public GameObject disableObject;
		
		IEnumerator Scale()
		{
			
			yield return new WaitForSeconds(Delay);
			_lerpStartTime = Time.time;
			
			float Perc = 0f;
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
				transform.localScale = Vector3.Lerp(StartScale, EndScale , Curve.Evaluate(Perc / Duration));
		
				yield return null;
			}
			if(loop){
				StartCoroutine( Scale() );
			}else if(disableAfter)
			{
				enabled = false;
			}

			// This runs after a loop restart too, so a looping scale deactivates disableObject at
			// the end of every cycle.
			if( disableObject) 
			disableObject.SetActive(false);
		

		}
		IEnumerator RewindScale()
		{
			yield return new WaitForSeconds(Delay);
			_lerpStartTime  = Time.time;
			float Perc = Duration;
			while (Perc > 0)
			{
				if(ignoreTimescale){
					Perc  -= customTime.deltaTime;	
				}
				else{
					Perc  -= Time.deltaTime;
				}
				transform.localScale = Vector3.Lerp(StartScale, EndScale, Curve.Evaluate(Perc / Duration));
				
				yield return null;
			}
			if(loop){
				StartCoroutine( RewindScale() );
			}
			else if(disableAfter)
			{
				enabled = false;
			}
		}
	}
