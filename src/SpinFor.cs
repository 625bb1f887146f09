using UnityEngine;
using System.Collections;

/// <summary>
/// Spins by SpinSpeed degrees per second, ramping up over AccelDuration; with loop set it spins
/// until disabled.
/// </summary>
public class SpinFor : MonoBehaviour {
		private float _lerpStartTime;
		public float Duration = 1f;
		public bool loop;

		public Vector3 SpinSpeed ;
		public float AccelDuration;
		private Quaternion StartRot;


		void OnEnable ()
		{
 
			StartRot = transform.localRotation; 
			_lerpStartTime = Time.time;
			StartCoroutine(Spin());
		}

		void OnDisable ()
		{
			// Disabling doesn't stop a coroutine by itself; OnEnable starts a new one.
			StopAllCoroutines();
		}

		public void ResetToBeginning()
		{
			transform.localRotation = StartRot;
		}

		IEnumerator Spin()
		{
			float Perc = 0f;
			float accel = 0f;
			float accelPerc = 0f;
			while (Perc < 1 || loop)
			{
				float timeSinceStarted = Time.time - _lerpStartTime;				
				Perc = (timeSinceStarted / Duration);
				accelPerc = (Time.deltaTime / AccelDuration);

				// Each frame adds accelPerc, so with AccelDuration 1 and 0.1 s frames accel goes
				// 0.1, 0.2, 0.3 ... 1.0.
				accel = Mathf.MoveTowards(accel, 1.0f, accelPerc);				
				transform.localEulerAngles += new Vector3(SpinSpeed.x * accel , SpinSpeed.y * accel, SpinSpeed.z * accel  ) * Time.deltaTime ;
			
				yield return null;
			}
			enabled = false;
		}

	}
