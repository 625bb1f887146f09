/*
 * Jitters the object's local position around where it stood when Init ran, starting Delay seconds
 * after each enable. Each shake moves it to a random point within Amplitude of that position every
 * frame for Duration seconds, then puts it back. With a positive Repeatrate it waits that many
 * seconds and shakes again; with zero or less the component disables itself instead.
 */
using UnityEngine;
using System.Collections;

public class ShakeFor : MonoBehaviour {

		private float _lerpStartTime;
		public float Duration = 1f;
		public float Amplitude = 1f;
		public float Repeatrate = 5f;
		public float Delay;
	 	private Vector3 StartPos;

		void OnEnable ()
		{
			Invoke("Init", Delay);
		}

		void OnDisable ()
		{
			// Disabling doesn't stop a running shake by itself; OnEnable starts a new one.
			StopAllCoroutines();
		}


		void Init()
		{
			StartPos = transform.localPosition; 
			_lerpStartTime = Time.time;
			StartCoroutine(Shake());
		}

		public void ResetToBeginning()
		{
			transform.localPosition = StartPos;
		}

		IEnumerator Shake()
		{
			float Perc = Duration;
			while (Perc > 0 )
			{
				// Random.insideUnitSphere is scaled by Amplitude, so with Amplitude 0.2 no offset
				// exceeds 0.2 units.
				transform.localPosition = StartPos + Random.insideUnitSphere * Amplitude;
				Perc -= Time.deltaTime;
				yield return null;
			}
			ResetToBeginning();
			if(Repeatrate > 0){
				yield return new WaitForSeconds(Repeatrate);
				// The coroutine is started by name here, and StopAllCoroutines in OnDisable also
				// halts it.
				StartCoroutine("Shake");
			}
			else{
				enabled = false;
			}
		}

	}
