/*
 * Runs survival waves once a player starts in Survival mode. Each entry of a wave's monster array
 * is spawned once, in order, at random spawners, with no more than maxMonsters alive at a time.
 * The next wave starts one second after the live count reaches zero. That count lives in
 * GlobalVals.SurvivalMode_CurrentMonsters and has to be decremented elsewhere as monsters die.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class monsterWave
{
	public GameObject[] monster;                                               //Monster to spawn
	public int maxMonsters = 3;                                                 //Maximum monsters to spawn  
	public int TotalEnemies;                                                    //Enemies in the wave (SurvivalManager)
}

public class ZombieManager : MonoBehaviour 
{
    public int currentWave = 0;
	//This class checks for monsters defeated and spawns new monsters.
	public GameManager GAMEmanager;
	public monsterWave[] Waves;        
    public GameObject[] monsterSpawns;

    /// <summary>
    /// In any other mode the component removes itself.
    /// </summary>
    void OnPlayerStart(PlayerController pScript)
    {
        if (GAME.instance.CurrentMode.Type == GameType.Survival)
        {
            monsterSpawns = GameObject.FindGameObjectsWithTag("monsterSpawner");
            StartCoroutine(manageWave());
        }
        else
            Destroy(this);
    }
	
	IEnumerator manageWave()
	{
        int monstersSpawned = 0;
        GlobalVals.SurvivalMode_CurrentMonsters = 0;
        // Reseeding with a fixed value at the start of each wave repeats the same sequence of
        // spawner picks, unless other Random calls come in between.
        Random.seed = 7;

		while (true)                                                                
        {
            if (monstersSpawned < Waves[currentWave].monster.Length && GlobalVals.SurvivalMode_CurrentMonsters < Waves[currentWave].maxMonsters)
            {
                Instantiate(Waves[currentWave].monster[monstersSpawned], monsterSpawns[Random.Range(0, monsterSpawns.Length)].transform.position, Quaternion.identity);
                GlobalVals.SurvivalMode_CurrentMonsters++;
                monstersSpawned++;
            }

            // Because this check runs after spawning, a wave that has monsters spawns at least one
            // of them before it can end.
            if (GlobalVals.SurvivalMode_CurrentMonsters <= 0)
                break;

            yield return null;
		}

        yield return new WaitForSeconds(1.0f);

        currentWave++;

        if (currentWave < Waves.Length)
            StartCoroutine(manageWave());
	}


}
