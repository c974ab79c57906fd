/*
 * Spawns ghosts forever, faster as the boss loses health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnGhosts : MonoBehaviour
{

    [SerializeField]
    private GameObject ghost;

    private int spawnMinSec, spawnMaxSec;

    void Start()
    {
        spawnMinSec = 3; //inital min = 3, max = 5
        spawnMaxSec = 5;
        StartCoroutine(GhostSpawner());
    }

    IEnumerator GhostSpawner()
    {
        while(true)
        {

            // Only one branch runs per loop and earlier changes stay, so if health steps down
            // through every band the wait becomes 2–4 s below 40, 1–4 below 30, 1–3 below 20 and
            // 1–2 below 10, as integer Random.Range excludes its upper bound.
            if(PlayerHandler.bossHealth < 10)
            {
                spawnMaxSec = 3;
            }
            else if(PlayerHandler.bossHealth < 20)
            {
                spawnMaxSec = 4;
            }
            else if(PlayerHandler.bossHealth < 30)
            {
                spawnMinSec = 1;
            }
            else if(PlayerHandler.bossHealth < 40)
            {
                spawnMinSec = 2;
            }
            
        yield return new WaitForSeconds(Random.Range(spawnMinSec, spawnMaxSec));
        Instantiate(ghost);

        }
    }

}
