/*
 * Destroys its own object on wake when the game's current mode equals Mode.
 */
using UnityEngine;

public class AdaptObjectToMode : MonoBehaviour {
	public GameMode Mode;
	// Use this for initialization
	void Awake () 
    {
        if (GAME.instance.CurrentMode == Mode)
            Destroy(this.gameObject);
	}
}
