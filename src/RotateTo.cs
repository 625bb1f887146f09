/*
 * Rotates the transform between two local Euler angles, From and To, over Duration seconds after
 * Delay, shaped by Curve. OnEnable caches the Transform and, when playOnEnable is set, resets to
 * From and starts Fade; Play does the same on demand. RewindFade sweeps back from To to From, and
 * a finished run loops or disables the component.
 */
using UnityEngine;
using System.Collections;

	public class RotateTo : MonoBehaviour {
		private float _lerpStartTime;
		public float Duration = 1f;
		public bool loop;
		public AnimationCurve Curve;
		public Vector3 From;
		public Vector3 To;
		public float Delay;
		
		public bool playOnEnable = true;
		public bool disableAfter = true;
		//Resources
		private Transform m_transform;
		
		
		void OnEnable ()
		{
			m_transform = GetComponent<Transform>();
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
			// m_transform is cached only in OnEnable, so before the first enable this reset does
			// nothing.
			if (m_transform != null){
				m_transform.localEulerAngles =  From;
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
				// Both ends are converted to quaternions and blended, so the intermediate angles
				// are not linear blends of the Euler components. Quaternion.Lerp clamps the curve
				// value to [0,1].
				m_transform.localRotation = Quaternion.Lerp(Quaternion.Euler(From), Quaternion.Euler(To), Curve.Evaluate(Perc / Duration));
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
				// Counting Perc down from Duration turns the object from To back toward From.
				m_transform.localRotation = Quaternion.Lerp(Quaternion.Euler(From), Quaternion.Euler(To), Curve.Evaluate(Perc / Duration));
				yield return null;
			}
			if(loop){
				StartCoroutine( RewindFade() );
			}
			else if(disableAfter)
			{
				enabled = false;
			}
		}
	}
