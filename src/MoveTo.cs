/*
 * Moves an object from one local position, From, to another, To, over Duration seconds after
 * Delay, shaped by Curve, every time it is enabled. With Ui set it drives the RectTransform's
 * anchoredPosition3D instead of transform.localPosition. RewindMove plays the path backward from
 * To to From. Finished runs loop or disable the component, according to loop and disableAfter.
 */
using UnityEngine;
using System.Collections;

public class MoveTo : MonoBehaviour {
	private float _lerpStartTime;
		public float Duration = 1f;
		public bool loop;
		public bool ignoreTimescale;
		public AnimationCurve Curve;
		public Vector3 From;
		public Vector3 To;
		public float Delay;
		
		/// <summary>
		/// m_rectTransform is fetched only in OnEnable while this is set, so turning Ui on later
		/// leaves it unset.
		/// </summary>
		public bool Ui;
		
		public bool disableAfter = true;
		
		RectTransform m_rectTransform; 
	
		void OnEnable ()
		{
			if(Ui){
				m_rectTransform = GetComponent<RectTransform>();
			}
			
			ResetToBeginning();
			_lerpStartTime = Time.time;
			StartCoroutine(Move());
		}


		public void ResetToBeginning()
		{
			if(Ui){
				m_rectTransform.anchoredPosition3D = From;
			}
			else{
				transform.localPosition = From;
			}
		}

		public void RewindToBeginning()
		{
			StartCoroutine(RewindMove());
		}

		public IEnumerator Move()
		{
			yield return new WaitForSeconds(Delay);
			float Perc = 0f;
			while (Perc < Duration)
			{
				if(ignoreTimescale){
					// With ignoreTimescale set, the step comes from customTime.deltaTime rather
					// than Time.deltaTime.
					Perc  += customTime.deltaTime;	
				}
				else{
					Perc  += Time.deltaTime;
				}
				if(Ui){
					m_rectTransform.anchoredPosition3D = Vector3.Lerp(From, To, Curve.Evaluate(Perc / Duration));
				}
				else{
					// Duration 1 and Perc 0.5 sample Curve at 0.5, and Vector3.Lerp clamps the
					// sample to [0,1].
					transform.localPosition = Vector3.Lerp(From, To, Curve.Evaluate(Perc / Duration));	
				}
				
				yield return null;
			}
			if(loop){
				StartCoroutine( Move() );
			}
			else if(disableAfter){
				enabled = false;
			}
		}
		
		IEnumerator RewindMove()
		{
			// Starts at once without waiting for Delay, and counts down so the position moves from
			// To toward From.
			float Perc = Duration;
			while (Perc > 0)
			{
				if(ignoreTimescale){
					Perc  -= customTime.deltaTime;	
				}
				else{
					Perc  -= Time.deltaTime;
				}
				if(Ui){
					m_rectTransform.anchoredPosition3D = Vector3.Lerp(From, To, Curve.Evaluate(Perc / Duration));
				}
				else{
					transform.localPosition = Vector3.Lerp(From, To, Curve.Evaluate(Perc / Duration));	
				}
				yield return null;
			}
			if(loop){
				StartCoroutine( RewindMove() );
			}			
			else if(disableAfter){
				enabled = false;
			}
		}
		
}
