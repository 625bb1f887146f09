using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton of a match scene: the players taking part, the spawn points and the match end.
/// It creates the local player.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public Transform[] SpawnPoints;

    public List<Character> AllPlayers { get; set; } = new List<Character>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Transform spawn = SpawnPoints[Random.Range(0, SpawnPoints.Length)];
        PhotonNetwork.Instantiate("Character Player", spawn.position, spawn.rotation, 0, new object[] { PlayerPrefs.GetInt("CurrChar"), PlayerPrefs.GetInt("CurrWeap"), (int)Team.Survivors });
    }

    public void GetSpawn(Transform t)
    {
        Transform spawn = SpawnPoints[Random.Range(0, SpawnPoints.Length)];
        t.position = spawn.position;
        t.rotation = spawn.rotation;
    }

    /// <summary>
    /// The number of living survivors.
    /// </summary>
    public int GetSurvivors()
    {
        int count = 0;
        for (int i = 0; i < AllPlayers.Count; i++)
        {
            if (AllPlayers[i].MyTeam == Team.Survivors && AllPlayers[i].MyHp > 0)
                count++;
        }
        return count;
    }

    public void EndMatch()
    {
        GAME.instance.CurrentState = GameState.End;
        // The receivers (BotController, UiFFAOverlay) are private, so they are reached by name.
        TOOLS.CallMethodOnAll("OnMatchEnd");
    }
}
