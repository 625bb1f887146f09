/*
 * Moves the object along a curved path from StartTrans's local position toward EndTrans's, once
 * per enable, then disables itself. Each frame, CurveX and CurveY add offsets to the end point.
 * CurveZ is not a z offset: it maps time to interpolation progress.
 */
using UnityEngine;
using System.Collections;

public class CurveTo : MonoBehaviour {
	private float _lerpStartTime;
	public float Duration = 1f;
	public Transform StartTrans;
	public Transform EndTrans;
	
	public AnimationCurve CurveX;
	public AnimationCurve CurveY;
	public AnimationCurve CurveZ;
	
	private Vector3 EndPos;
	private Vector3 StartPos;
	
	
	void OnEnable ()
	{
		
		StartPos = StartTrans.localPosition;
		transform.localPosition = StartPos;

		EndPos = EndTrans.localPosition;

		
		_lerpStartTime = Time.time;
		StartCoroutine(Move());
	}
	
	
	public void ResetToBeginning()
	{
		transform.localPosition =  StartPos;
	}
	
	IEnumerator Move()
	{
		float Perc = 0f;
		Vector3 endPos = Vector3.zero;
		while (Perc < 1)
		{
			float timeSinceStarted = Time.time - _lerpStartTime;
			// Progress comes from Time.time since OnEnable, so a 2 s Duration at 0.5 s elapsed
			// gives Perc 0.25. The last frame can exceed 1 before the loop exits.
			Perc = (timeSinceStarted / Duration);
	
			endPos = EndPos;

			endPos.x += CurveX.Evaluate(Perc);
			endPos.y += CurveY.Evaluate(Perc);

			transform.localPosition = Vector3.Lerp(StartPos, endPos, CurveZ.Evaluate(Perc));
			yield return null;
		}
		enabled = false;
	}
	

}
