/*
 * On death, detaches the object, schedules its removal after CorpseLifetime seconds, and plays one
 * randomly chosen clip from the death animator controller.
 */
using UnityEngine;

public class AnimationOnDeath : MonoBehaviour {

	public RuntimeAnimatorController mDeathAnimController;
	public float CorpseLifetime = 10.0f;

	void OnDeath()
	{
		//Transform -> detach from parent, destroy
		transform.parent = null;
		Destroy(gameObject, CorpseLifetime);

		//Animation
		Animator anim = GetComponent<Animator>();
		anim.runtimeAnimatorController = mDeathAnimController;
		anim.Play(mDeathAnimController.animationClips[Random.Range(0, mDeathAnimController.animationClips.Length)].name);
	}
}
