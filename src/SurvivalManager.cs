using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton of the survival modes. The master spawns each wave of "Character Enemy" after
/// the countdown, at most maxMonsters alive at once; every client counts the deaths.
/// </summary>
public class SurvivalManager : MonoBehaviour
{
    public static SurvivalManager instance;

    public monsterWave[] Waves = new monsterWave[0];
    public Transform[] SpawnPoints;
    public float TimeBetweenWaves = 10f;

    public int CurrentWave;
    public int WaveRemainingEnemies;
    public double TimeToNextWave; // PhotonNetwork.time of the next wave

    int m_toSpawn; // enemies of the running wave not spawned yet
    HashSet<BotController> m_counted = new HashSet<BotController>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        TimeToNextWave = PhotonNetwork.time + TimeBetweenWaves;
    }

    void Update()
    {
        GameType type = GAME.instance.CurrentMode.Type;
        if (!PhotonNetwork.isMasterClient || Waves.Length == 0 || (type != GameType.Survival && type != GameType.Solo))
            return;

        if (WaveRemainingEnemies <= 0)
        {
            if (PhotonNetwork.time < TimeToNextWave)
                return;
            WaveRemainingEnemies = m_toSpawn = Waves[CurrentWave].TotalEnemies;
        }

        // Alive = remaining minus not yet spawned.
        if (m_toSpawn > 0 && WaveRemainingEnemies - m_toSpawn < Waves[CurrentWave].maxMonsters)
        {
            Transform spawn = SpawnPoints[Random.Range(0, SpawnPoints.Length)];
            GameObject enemy = PhotonNetwork.Instantiate("Character Enemy", spawn.position, spawn.rotation, 0, new object[] { Random.Range(0, GAME.instance.Enemies.Length), 0, (int)Team.Enemies });
            enemy.GetComponent<Character>().m_PresetSpawn = true;
            m_toSpawn--;
            GlobalVals.SurvivalMode_CurrentMonsters++;
        }
    }

    /// <summary>
    /// Counts each enemy once. The last one of a wave starts the countdown to the next; the last
    /// wave is replayed.
    /// </summary>
    public void OnEnemyDied(BotController bot)
    {
        if (!m_counted.Add(bot))
            return;

        GlobalVals.SurvivalMode_CurrentMonsters--;

        if (WaveRemainingEnemies <= 0)
            return;

        WaveRemainingEnemies--;
        if (WaveRemainingEnemies == 0)
        {
            CurrentWave = Mathf.Min(CurrentWave + 1, Waves.Length - 1);
            TimeToNextWave = PhotonNetwork.time + TimeBetweenWaves;
        }
    }
}
