using UnityEngine;

// Switches for trying the game out.
public class DEBUG : MonoBehaviour
{
	public static DEBUG instance;

	public bool FreezeBots;									// bots hold position and stop firing
	public bool SimulateMobilePlatform;

	void Awake()
	{
		if (instance == null)
			instance = this;
	}
}
