/*
 * Spawns a random enemy prefab forever, after a random delay, at either the left or the right
 * spawn point. A spawn is skipped when the player is within noSpawnRange on x of the chosen point.
 * Start sets difficulty once from PlayerHandler's level flags: later progress shortens the longest
 * delay and raises the lowest speed. Enemies from the right get a negative speed and a mirrored
 * scale so they move and face left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{

    [SerializeField]
    private GameObject[] enemies;
    private GameObject enemy;
    [SerializeField]
    private Transform leftPos, rightPos;
    private int enemyIndex, randomSide;
    private GameObject player;

    private float noSpawnRange = 5f;
    private int minSecs = 3;
    private int maxSecs;
    private int maxSpeed = 10; //inital 10
    private int minSpeed;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        HandleSpawnerParams();
        StartCoroutine(SpawnMonsers());
    }

    private void HandleSpawnerParams()
    {
        if(PlayerHandler.level3Complete)
        {
            minSpeed = 8;
            // Integer Random.Range excludes its upper bound, so at this stage the delay is always
            // 3 seconds and the speed is 8 or 9.
            maxSecs = 4;
        }
        else if(PlayerHandler.level2Complete)
        {
            minSpeed = 7;
            maxSecs = 5;
        }
        else if(PlayerHandler.level1Complete)
        {
            minSpeed = 6;
            maxSecs = 6;
        }
        else
        {
            minSpeed = 5;
            maxSecs = 7;
        }
    }

    IEnumerator SpawnMonsers()
    {
        while(true)
        {

        // With minSecs 3 and maxSecs 7 this waits 3, 4, 5 or 6 whole seconds.
        yield return new WaitForSeconds(Random.Range(minSecs, maxSecs));

        enemyIndex = Random.Range(0, enemies.Length);

        randomSide = Random.Range(0, 2);

        if(randomSide == 0)
        {

            if(Mathf.Abs(player.transform.position.x - leftPos.position.x) > noSpawnRange)
            {
                enemy = Instantiate(enemies[enemyIndex]);
                enemy.transform.position = leftPos.position;
                // The integer overload again: with minSpeed 5 and maxSpeed 10 the speed is 5 to 9.
                enemy.GetComponent<Enemy>().speed = Random.Range(minSpeed, maxSpeed);
            }

        }
        else
        {

            if(Mathf.Abs(player.transform.position.x - rightPos.position.x) > noSpawnRange)
            {
                enemy = Instantiate(enemies[enemyIndex]);
                enemy.transform.position = rightPos.position;
                enemy.GetComponent<Enemy>().speed = -1 * Random.Range(minSpeed, maxSpeed);
                enemy.transform.localScale = new Vector3(-1f, 1f, 1f);
            }

        }

        }
    }

}
