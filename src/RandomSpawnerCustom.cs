/*
 * Spawns packs of enemies at this object's position, but only after it has been seen on screen and
 * while the linked boss is activated. The size of each pack and the wait before it are randomized.
 * A coroutine then releases the pack one enemy at a time and sets each enemy's dirX to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomSpawnerCustom : MonoBehaviour
{
    public GameObject goEnemy;

    public float spawnDelayMinLeft;
    public float randomAdditionalDelayRangeLeft;
    public float delayBetweenSpawnInOnePack;
    float spawnDelayCurrentLeft;
    float spawnDelayCurrentMaxLeft;
    int numberOfEnemiesToSpawnCurrentLeft;
    public int numberOfEnemiesToSpawnMinLeft;
    public int randomAdditionalEnemiesLeft;

    public AI_BOSS_1 boss;

    // Start is called before the first frame update
    void Start()
    {
        // The first wait may be shorter than spawnDelayMinLeft, because the offset can be
        // negative. Later waits can only add to the minimum.
        spawnDelayCurrentMaxLeft = spawnDelayMinLeft + Random.Range(-randomAdditionalDelayRangeLeft, randomAdditionalDelayRangeLeft);       
        // Random.Range with int arguments excludes the upper bound. With a minimum of 2 and
        // randomAdditionalEnemiesLeft of 3, a pack has 2 to 4 enemies.
        numberOfEnemiesToSpawnCurrentLeft = numberOfEnemiesToSpawnMinLeft + Random.Range(0, randomAdditionalEnemiesLeft);
        // Update stays off until OnBecameVisible turns the component on.
        enabled = false;
    }
    void OnBecameVisible()
    {
        enabled = true;
    }

    IEnumerator SpawnLeft(int _numberOfEnemies)
    {
        for (int i = 0; i < _numberOfEnemies; i++)
        {
            GameObject enemy = Instantiate(goEnemy, transform.position, Quaternion.identity);
            enemy.GetComponent<AI_Runner>().dirX = 1;
            yield return new WaitForSeconds(delayBetweenSpawnInOnePack);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!boss.activated)
        {
            return;
        }
        spawnDelayCurrentLeft += Time.deltaTime;
        if (spawnDelayCurrentLeft > spawnDelayCurrentMaxLeft)
        {
            // The pack size is read here, so the new values rolled below only apply to the next
            // pack. A pack that takes longer than the next wait overlaps with it.
            StartCoroutine(SpawnLeft(numberOfEnemiesToSpawnCurrentLeft));
            spawnDelayCurrentLeft = 0;
            spawnDelayCurrentMaxLeft = spawnDelayMinLeft + Random.Range(0, randomAdditionalDelayRangeLeft);
            numberOfEnemiesToSpawnCurrentLeft = numberOfEnemiesToSpawnMinLeft + Random.Range(0, randomAdditionalEnemiesLeft);
        }
    }
}
