using UnityEngine;

// A game mode asset: its type and rules.
public class GameMode : ScriptableObject
{
	public GameType Type;
	public float RespawnTime;
	public bool AutoRespawn;
	public bool TeamPlay;
	public bool FriendlyFire;
	public GameObject FailedBanner;							// shown when the player gives up
	public GameObject SummaryOverlay;
}
