/*
 * Sets the Animator's JumpDown flag to true when this object's trigger enters a collider on a
 * GameObject named JumpTrigger, and back to false when it exits.
 */
using UnityEngine;

public class AnimTriggers : MonoBehaviour {
	
	private Animator animator;
	
	private void Start()
	{
		this.animator = base.gameObject.GetComponent<Animator>();
	}
	
	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.name == "JumpTrigger")
		{
			this.animator.SetBool("JumpDown", true);
		}
	}

	private void OnTriggerExit(Collider col)
	{
		if (col.gameObject.name == "JumpTrigger")
		{
			this.animator.SetBool("JumpDown", false);
		}
	}
}
