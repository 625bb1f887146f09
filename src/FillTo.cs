/*
 * Animates an Image's fillAmount from From to To over Duration seconds after Delay, shaped by
 * Curve, every time the component is enabled. RewindToBeginning runs the sweep backward from To to
 * From. A finished run disables the component when disableAfter is set, and nothing loops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

	public class FillTo : MonoBehaviour {
		private float _lerpStartTime;
		public float Duration = 1f;
		public AnimationCurve Curve;
		public float From;
		public float To;
		public float Delay;
		
		public bool disableAfter = true;
		//Resources
		private Image image;
		
		
		void OnEnable ()
		{
			image = GetComponent<Image>();
				
			ResetToBeginning();
			_lerpStartTime = Time.time;
			StartCoroutine(Fill());
			
		}
		
		
		public void ResetToBeginning()
		{
			// Needs an Image on the same GameObject, which OnEnable fetches just before calling
			// this.
			image.fillAmount =  From;
		}
		public void RewindToBeginning()
		{
			StartCoroutine(RewindFill());
		}
		
		IEnumerator Fill()
		{
			yield return new WaitForSeconds(Delay);
			float Perc = 0f;
			while (Perc < Duration)
			{
				Perc  += Time.deltaTime;
				// For example, with From 0, To 1 and Duration 0.5, Perc 0.25 samples the curve at
				// 0.5, and Mathf.Lerp clamps that value to [0,1].
				image.fillAmount =  Mathf.Lerp(From, To, Curve.Evaluate(Perc / Duration)) ;
				yield return null;
			}
			if(disableAfter)
			{
				enabled = false;
			}
			
		}
		IEnumerator RewindFill()
		{
			yield return new WaitForSeconds(Delay);
			float Perc = Duration;
			while (Perc > 0)
			{
				Perc  -= Time.deltaTime;
				image.fillAmount =  Mathf.Lerp(From, To, Curve.Evaluate(Perc / Duration)) ;
				yield return null;
			}
			if(disableAfter)
			{
				enabled = false;
			}
		}
	}
