/*
 * Stays disabled until seen and stops updating while out of view. While enabled, it keeps at most
 * numberOfActiveEnemies of its spawns alive, adding one each time spawnDelayMax elapses, until
 * numberOfEnemiesToSpawn is used up, unless endlessSpawn is set. Each spawn gets the run
 * direction, the exit position and the spawning flag, and can start aggressive.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
	public GameObject enemyPrefab;
	public List<GameObject> listOfSpawnedEnemies;
	public bool hasTroopsToSpawn;
	public bool spawnAggressive;
	public bool endlessSpawn;
	public int numberOfActiveEnemies;
	public int numberOfEnemiesToSpawn;
	public Transform spawnPos;
	public Transform exitPos;

	public float spawnDelayMax;
	public float dirX;					//-1 left,   1 right
										//spawn at left, run right
	public float enemyStartSpawnLayer;
	public float enemyEndSpawnLayer;

	private float spawnDelay;



	// Use this for initialization
	void Start()
	{
		enabled = false;
		
	}

	private void OnBecameVisible()
	{
		enabled = true;
	}

	private void OnBecameInvisible()
	{
		enabled = false;
	}

	private void CheckSpawnedEnemies()
	{
		// Destroyed Unity objects compare equal to null, so dead spawns are dropped; walking
		// backwards keeps RemoveAt from skipping entries.
		for (int i = listOfSpawnedEnemies.Count - 1; i >= 0; i--)
		{
			if (listOfSpawnedEnemies[i] == null)
			{
				listOfSpawnedEnemies.RemoveAt(i);
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (hasTroopsToSpawn)
		{
			CheckSpawnedEnemies();
			// The delay only accumulates while below the cap; e.g. with a cap of 2 and 5 to spawn,
			// it spawns two, then waits for one to die.
			if (listOfSpawnedEnemies.Count < numberOfActiveEnemies)
			{
				if (numberOfEnemiesToSpawn > 0 || endlessSpawn)
				{
					spawnDelay += Time.deltaTime;
					if (spawnDelay > spawnDelayMax)
					{
						spawnDelay = 0;
						GameObject enemy = Instantiate(enemyPrefab, spawnPos.position, Quaternion.identity);
						enemy.GetComponent<AI_Runner>().dirX = dirX;
						if (spawnAggressive)
						{
							enemy.GetComponent<AI_basic>().aggred = true;
						}
						enemy.GetComponent<AI_basic>().spawningInProgress = true;
						enemy.GetComponent<AI_basic>().changeLayerPos = exitPos.position;
						numberOfEnemiesToSpawn--;
						listOfSpawnedEnemies.Add(enemy);
					}
				}
				else
				{
					// This is only reached while below the cap, so spawning ends on the first such
					// frame after the quota reaches 0.
					hasTroopsToSpawn = false;
				}
			}
		}
	}
}
