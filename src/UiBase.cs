/*
 * Gives UI components helpers to hide or destroy themselves, spawn prefabs and play sounds.
 */
using UnityEngine;

public class UiBase : MonoBehaviour {
	public UiBase () {
	}

	public void Disable () {
		gameObject.SetActive (false);
	}

	public void Destroy () {
		// Passing the GameObject calls Unity's static Destroy overload, not this method.
		Destroy (gameObject);
	}
	public void CreateUi (GameObject go) {
		Instantiate (go, Vector3.zero, Quaternion.identity);
	}

	public void PlayAudio (AudioClip clip) {
		AUDIO.instance.playUiAudio (clip);
	}

}
