using UnityEngine;

// The room's custom property keys.
public class NETWORK : MonoBehaviour
{
	public static NETWORK instance;

	public string KeyMap = "map";							// value: the map's sceneName
	public string KeyGameType = "gt";						// value: the mode's index in GAME.Modes

	void Awake()
	{
		if (instance == null)
			instance = this;
	}
}
