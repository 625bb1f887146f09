using UnityEngine;

// A map asset: what the map menu shows and the scene a match loads.
public class Map : ScriptableObject
{
	public string Name;
	public Sprite Preview;
	public string sceneName;
	public int MaxPlayers;
}
