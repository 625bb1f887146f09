using UnityEngine;

/// <summary>
/// Respawn HUD component with no behaviour yet.
/// </summary>
public class UiHudRespawning : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
