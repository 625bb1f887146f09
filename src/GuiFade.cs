using UnityEngine;
using System.Collections;
using UnityEngine.UI;


	/// <summary>
	/// Animates only the alpha of a UI Image, taking alpha values straight from Curve over Duration
	/// seconds after Delay. OnEnable shows the Image, sets its alpha to Curve(0) and starts Fade,
	/// while RewindFade samples the curve from 1 back to 0. Afterward the Image can be hidden and
	/// the component disabled.
	/// </summary>
	public class GuiFade : MonoBehaviour
	{


		private float _lerpStartTime;
		public float Duration = 1f;
		public float Delay;
		public AnimationCurve Curve;
		public bool hideImageAfter;
		
		public bool disableAfter = true;
		//Resources
		private Image img;

		
		void OnEnable ()
		{
			img = GetComponent<Image>();
			img.enabled = true;
			ResetToBeginning();
			StartCoroutine(Fade());
			
		}
		

		public void ResetToBeginning()
		{
			Color temp = img.color;
			img.color =  new Color(temp.r, temp.g, temp.b, Curve.Evaluate(0));
					
		}
		public void RewindToBeginning()
		{
			StartCoroutine(RewindFade());
		}
		
		IEnumerator Fade()
		{
			yield return new WaitForSeconds(Delay);
			float t = 0f;
			// RGB is captured once when the fade begins, so colour changes made by other code
			// during the fade are overwritten each frame and only alpha animates.
			Color tmp = img.color;
			while (t < Duration)
			{
				t  += Time.deltaTime;			
				// The curve's output is written as alpha with no clamping: Duration 2 and t 1 set
				// alpha to Curve(0.5).
				img.color = new Color(tmp.r, tmp.g, tmp.b, Curve.Evaluate(t / Duration));			
				yield return null;
			}
			if(hideImageAfter){
				img.enabled = false;				
			}
			if(disableAfter)
			{
				enabled = false;
			}
			
		}
		IEnumerator RewindFade()
		{
			yield return new WaitForSeconds(Delay);
			float t = Duration;
			
			Color tmp = img.color;
			while (t > 0)
			{
				t  -= Time.deltaTime;									
				img.color = new Color(tmp.r, tmp.g, tmp.b, Curve.Evaluate(t / Duration ));
				yield return null;
			}
			if(hideImageAfter){
				img.enabled = false;				
			}
			if(disableAfter)
			{
				enabled = false;
			}
		}
	}
